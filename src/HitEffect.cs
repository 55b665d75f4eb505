/*
 * Plays a pooled blood burst at a hit point, turned toward the target, plus a pooled blood decal
 * just above this object's position. Both are fetched from ObjectPoolMgr by string key and
 * released under the same key, with 1f passed for the burst and 5f for the decal.
 */
using UnityEngine;
using ProgressBar;
using ProgressBar.Demo;
using System;

public class HitEffect : MonoBehaviour {

    public void Effect(Vector3 hitPos, Transform target)
    {
        DamageEffect(hitPos, target);
        DecalEffect();
    }

    //Damage effect used in stages.
    private void DamageEffect(Vector3 hitPos, Transform target)
    {
        GameObject blood = ObjectPoolMgr.GetGameObject("Blood1");
        Transform trans = blood.transform;

        trans.position = hitPos;
        DemoReactivator script = blood.GetComponent<DemoReactivator>();

        // A pooled object may lack the reactivator, so it is added once and stays on that object.
        if (script == null)
            script = blood.AddComponent<DemoReactivator>();

        script.TimeDelayToReactivate = 0.5f;

        blood.SetActive(true);
        float randNum = UnityEngine.Random.Range(4, 5);
        trans.localScale = Vector3.one * randNum;

        // Faces the burst toward the target, then turns it 90 degrees about its own Y axis.
        trans.LookAt(target.position);
        trans.Rotate(Vector3.up * -90);

        script.Reactivate();

        ObjectPoolMgr.Release("Blood1", blood, 1f);
    }

    //Decal effect used in stages.
    private void DecalEffect()
    {
        // Lifted 0.05 units above this object's position.
        Vector3 trans_BasePos = transform.position + (Vector3.up * 0.05f);
        // Random yaw from 0 to 359 degrees, because the integer Range excludes 360, with a fixed
        // 90 degree roll about Z.
        Quaternion trans_Rot = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 90f);

        GameObject birthEffect = ObjectPoolMgr.GetGameObject("Blood7_4");
        Transform trans = birthEffect.transform;
        trans.position = trans_BasePos;
        trans.rotation = trans_Rot;

        birthEffect.SetActive(true);

        float randNum = UnityEngine.Random.Range(4, 5);
        trans.localScale = Vector3.one * randNum;

        ObjectPoolMgr.Release("Blood7_4", birthEffect, 5f);
    }
}
