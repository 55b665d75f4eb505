/*
 * Reads skill tiers from PlayerStats by joining a base name and a tier number, e.g. "Fence2", and
 * turns the active tiers into gameplay numbers. Some methods sum the active tiers. Others keep
 * only the highest-numbered active tier, because each later match overwrites the result. Several
 * bonuses also add a fixed amount when "Star2" is active, and every method reads
 * PlayerStats.Instance on each call, so results follow the current skill state.
 */
using UnityEngine;
using KGFUtils;
using System.Collections.Generic;

public class SkillData : MonoBehaviour
{
	private static Dictionary<string, int> _table;

	/// <summary>
	/// Sums m_SkillVal of every active tier 1 to 3 of skillName, each cast to int so any fraction
	/// is dropped; e.g. Foo1 = 10 and Foo3 = 30 active give 40. Missing or inactive tiers add
	/// nothing, so an unknown name returns 0.
	/// </summary>
	public static int GetSkill( string skillName )
	{
		int skillTotal = 0;
		for( int i = 1 ; i < 4 ; ++i )
		{
			string finalSkill = skillName + i.ToString();
			PlayerSkillData data = PlayerStats.Instance.GetSkillData( finalSkill );
			if( data != null )
			{
				if( data.m_SkillActive )
				{
					skillTotal += ( int )data.m_SkillVal;
				}
			}
		}
		return skillTotal;
	}

	/// <summary>
	/// Unlike GetSkill, assignment replaces the total, so the highest-numbered active tier wins:
	/// with Foo1 = 10 and Foo3 = 30 active the result is 30, not 40.
	/// </summary>
	public static int GetSkill2( string skillName )
	{
		int skillTotal = 0;
		for( int i = 1; i < 4 ; ++i )
		{
			string finalSkill = skillName + i.ToString();
			PlayerSkillData data = PlayerStats.Instance.GetSkillData( finalSkill );
			if( data != null )
			{
				if( data.m_SkillActive )
				{
					skillTotal = ( int )data.m_SkillVal;
				}
			}
		}
		return skillTotal;
	}
	
	/// <summary>
	/// Float form of GetSkill2 without the int cast, so fractional tier values survive; 0.0 when no
	/// tier is active.
	/// </summary>
	public static float GetSkillToFloat( string skillName )
	{
		float skillTotal = 0.0f;
		for( int i = 1; i < 4 ; ++i )
		{
			string finalSkill = skillName + i.ToString();
			PlayerSkillData data = PlayerStats.Instance.GetSkillData( finalSkill );
			if( data != null )
			{
				if( data.m_SkillActive )
				{
					skillTotal = data.m_SkillVal;
				}
			}
		}
		return skillTotal;
	}

	/// <summary>
	/// Fence tiers start at Fence2 and run to Fence4, so Fence1 never adds here; an active "Star2"
	/// adds a flat 50 on top.
	/// </summary>
	public static int AddFence()
	{
		int fence = 0;
		for( int i = 2; i < 5 ; ++i )
		{
			string finalSkill = "Fence" + i.ToString();
			PlayerSkillData data = PlayerStats.Instance.GetSkillData( finalSkill );
			if( data != null )
			{
				if( data.m_SkillActive )
				{
					fence += ( int )data.m_SkillVal;
				}
			}
		}

		// Star2 is checked apart from the tier loop, so its 50 applies even when no Fence tier is
		// active.
		PlayerSkillData star = PlayerStats.Instance.GetSkillData( "Star2" );
		if( star != null )
		{
			if( star.m_SkillActive )
			{
				fence += 50;
			}
		}
		return fence;
	}

	/// <summary>
	/// Takes the highest active of AddTools2 and AddTools3 only, then adds 5 if "Star2" is active,
	/// e.g. AddTools3 = 10 with Star2 gives 15.
	/// </summary>
	public static int AddToolsBonus()
	{
		int bonusRate = 0;
		for( int i = 2; i < 4 ; ++i )
		{
			string finalSkill = "AddTools" + i.ToString();
			PlayerSkillData data = PlayerStats.Instance.GetSkillData( finalSkill );
			if( data != null )
			{
				if( data.m_SkillActive )
				{
					bonusRate = ( int )data.m_SkillVal;
				}
			}
		}
		
		PlayerSkillData star = PlayerStats.Instance.GetSkillData( "Star2" );
		if( star != null )
		{
			if( star.m_SkillActive )
			{
				bonusRate += 5;
			}
		}
		return bonusRate;
	}

	/// <summary>
	/// Counts active StartAddItem1..4 plus "Star2", so the result is 0 to 5.
	/// </summary>
	public static int TotalStartItem()
	{
		int total = 0;

		for( int i = 1; i < 5 ; ++i )
		{
			string finalSkill = "StartAddItem" + i.ToString();
			// Only the active flag matters here, not m_SkillVal.
			bool active = PlayerStats.Instance.GetSkillActive( finalSkill );
			if( active )
			{
				++total;
			}
		}

		bool star = PlayerStats.Instance.GetSkillActive( "Star2" );
		if( star )
		{
			++total;
		}

		return total;
	}

	/// <summary>
	/// Counts active Suvivor1..4 plus "Star2", giving 0 to 5.
	/// </summary>
	public static int TotalSuvivorCount()
	{
		int total = 0;
		
		for( int i = 1; i < 5 ; ++i )
		{
			string finalSkill = "Suvivor" + i.ToString();
			bool active = PlayerStats.Instance.GetSkillActive( finalSkill );
			if( active )
			{
				++total;
			}
		}

		bool star = PlayerStats.Instance.GetSkillActive( "Star2" );
		if( star )
		{
			++total;
		}
		
		return total;
	}

	/// <summary>
	/// Maps a turret attribute to a bonus from the Element1..3 or Turret2..3 skills; within each
	/// case later checks overwrite earlier ones, so the highest active tier decides, e.g. Element1
	/// and Element3 active give -10 for Bullet_Speed. Bullet_Speed is the only case with negative
	/// values, and an unlisted attribute or no active tier yields 0.
	/// </summary>
	public static int TurretUpgrade( string attribute )
	{
		int upgrade = 0;
		// Matching is by exact, case-sensitive string.
		switch( attribute )
		{
			case "Bullet_Speed":
				{
					bool element = PlayerStats.Instance.GetSkillActive( "Element1" );
					if( element )
					{
						upgrade = -3;
					}

					bool element2 = PlayerStats.Instance.GetSkillActive( "Element2" );
					if( element2 )
					{
						upgrade = -5;
					}

					bool element3 = PlayerStats.Instance.GetSkillActive( "Element3" );
					if( element3 )
					{
						upgrade = -10;
					}
				}
				break;
			case "Range":
				{
					bool turret = PlayerStats.Instance.GetSkillActive( "Turret2" );
					if( turret )
					{
						upgrade = 3;
					}
					
					bool turret2 = PlayerStats.Instance.GetSkillActive( "Turret3" );
					if( turret2 )
					{
						upgrade = 5;
					}
				}
				break;
			case "Power":
				{
					bool turret = PlayerStats.Instance.GetSkillActive( "Turret2" );
					if( turret )
					{
						upgrade = 2;
					}
					
					bool turret2 = PlayerStats.Instance.GetSkillActive( "Turret3" );
					if( turret2 )
					{
						upgrade = 5;
					}
				}
				break;
			case "BulletMax":
				{
					bool element = PlayerStats.Instance.GetSkillActive( "Element1" );
					if( element )
					{
						upgrade = 30;
					}
					
					bool element2 = PlayerStats.Instance.GetSkillActive( "Element2" );
					if( element2 )
					{
						upgrade = 50;
					}
					
					bool element3 = PlayerStats.Instance.GetSkillActive( "Element3" );
					if( element3 )
					{
						upgrade = 100;
					}
				}
				break;
			case "Stun":
				{
					bool turret = PlayerStats.Instance.GetSkillActive( "Turret2" );
					if( turret )
					{
						upgrade = 3;
					}
					
					bool turret2 = PlayerStats.Instance.GetSkillActive( "Turret3" );
					if( turret2 )
					{
						upgrade = 7;
					}
				}
				break;
			case "Hp":
				{
					bool element = PlayerStats.Instance.GetSkillActive( "Element1" );
					if( element )
					{
						upgrade = 30;
					}
					
					bool element2 = PlayerStats.Instance.GetSkillActive( "Element2" );
					if( element2 )
					{
						upgrade = 50;
					}
					
					bool element3 = PlayerStats.Instance.GetSkillActive( "Element3" );
					if( element3 )
					{
						upgrade = 100;
					}
				}
				break;
		}
		return upgrade;
	}
}
