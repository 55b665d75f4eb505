/*
 * Drops one item where an enemy falls, with a chance set by m_Probability. The empty Awake keeps
 * the inherited timed respawn from starting.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 33_EnemyDropItem.cs
/// 2015-04-15
/// 몬스터 죽는시 아이템 드랍
/// 생성 되었다가 일정 시간 경과후 사라짐.
/// </summary>
public class EnemyDropItem : DropItem
{
		public int m_Probability;


    protected override void Awake()
    {
    }

    private bool ProbabilityCheck()
    {
        int randomValue = 0;

        // Rolls 0 to 99 and passes when the roll is at most m_Probability, so 10 gives 11 in 100
        // and 0 still gives 1 in 100.
        randomValue = UnityEngine.Random.Range(0, 100);

        if (randomValue <= m_Probability)
            return true;

        return false;
    }

    public void DropItem(Transform target)
    {
        if (ProbabilityCheck())
        {
            // GameItem looks for this exact name to remove the holder together with the picked
            // item.
            GameObject tempObject = new GameObject("DropItem");
            tempObject.transform.position = target.position;
            Destroy(tempObject.gameObject, deleteTime);
            curDropItem = tempObject.transform;
            RespwanItem(target);
        }
    }	

    void RPC_CreateItem(int itemType, Vector3 pos)
    {
        CreateItemType(itemType, pos);
    }
}
