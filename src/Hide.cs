/*
 * Runs a hide spot whose radial progress bar advances only while a player-tagged collider is
 * inside its trigger and the player is building; the bar stops when building stops or the collider
 * leaves. OnComplete, when the player is not already hidden, sends OnHide to the player object and
 * deactivates the spot. While the spot is enabled, a timed coroutine keeps its canvas facing the
 * main camera.
 */
using UnityEngine;
using System.Collections;
using ProgressBar;
using ProgressBar.Demo;
using System;
using System.Collections.Generic;

public class Hide : MonoBehaviour {

    //Reference 보유
    protected ProgressRadialBehaviour m_ProgressBar;
    /// <summary>
    /// Found by TAG_PLAYER, falling back to TAG_HIDEZOMBIE; its m_Build and m_bHide flags drive the
    /// trigger and completion logic.
    /// </summary>
    protected PlayerController m_Player;
    protected Animator m_BuildAni;
    protected Animator m_BuildAni2;
    protected Transform m_Canvas;
    protected Transform m_MainCamera;

    /// <summary>
    /// Speed given to the bar while building; the speed is zero the rest of the time.
    /// </summary>
    public float m_ProgressSpeed;

    Coroutine m_Coroutine;
    /// <summary>
    /// Created once and reused on every loop iteration.
    /// </summary>
    WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.CANVAS_UPDATE_TIME);

    private void Start()
    {
        if(GameObject.FindGameObjectWithTag("TAG_PLAYER"))
            m_Player = (GameObject.FindGameObjectWithTag("TAG_PLAYER")).GetComponent<PlayerController>();
        else
            m_Player = (GameObject.FindGameObjectWithTag("TAG_HIDEZOMBIE")).GetComponent<PlayerController>();

        m_ProgressBar = GetComponentInChildren<ProgressRadialBehaviour>();
        // Zero speed holds the bar still until a building player is inside the trigger.
        m_ProgressBar.ProgressSpeed = 0f;

        m_BuildAni = transform.FindChild("Canvas/Panel/ProgressRadialHollow").GetComponent<Animator>();
        m_BuildAni2 = transform.FindChild("Canvas/Panel/BuildingUI").GetComponent<Animator>();
        m_Canvas = transform.FindChild("Canvas");
        m_MainCamera = Camera.main.transform;
    }


    void OnEnable()
    {
        // Starting here means reactivating the object restarts the billboard loop. The wait comes
        // before LookAt, so on first enable Start has already set m_Canvas and m_MainCamera by the
        // time they are used.
        m_Coroutine = StartCoroutine("UpdateCoroutine");
    }

    void OnDisable()
    {
        if (m_Coroutine != null)
        {
            // Stopped by the same name it was started with; the SetActive(false) in OnComplete
            // also leads here.
            StopCoroutine("UpdateCoroutine");
        }
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;

            m_Canvas.LookAt(m_MainCamera);
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.CompareTag("TAG_PLAYER"))
        {
            if (m_Player.m_Build == false)
            {
                m_ProgressBar.ProgressSpeed = 0;

                if(m_BuildAni)
                    m_BuildAni.SetBool("IsBuilding", false);
                if (m_BuildAni2)
                    m_BuildAni2.SetBool("IsBuild", false);
            }
            else
            {
                // On each stay callback while building, Value is set back to 100 and
                // m_ProgressSpeed is applied.
                m_ProgressBar.Value = 100;
                m_ProgressBar.ProgressSpeed = m_ProgressSpeed;

                if (m_BuildAni)
                    m_BuildAni.SetBool("IsBuilding", true);
                if (m_BuildAni2)
                    m_BuildAni2.SetBool("IsBuild", true);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if(coll.tag.Equals("TAG_PLAYER"))
        {
            m_ProgressBar.ProgressSpeed = 0;

            if (m_BuildAni)
                m_BuildAni.SetBool("IsBuilding", false);
            if (m_BuildAni2)
                m_BuildAni2.SetBool("IsBuild", false);
        }
    }

    public void OnComplete()
    {
        // If the player is already hidden, nothing happens and the spot stays active.
        if(m_Player.m_bHide == false)
        {
            m_Player.gameObject.SendMessage("OnHide", false);
            this.gameObject.SetActive(false);
        }
    }
}
