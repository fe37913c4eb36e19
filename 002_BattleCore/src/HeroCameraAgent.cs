/*
 * Drives the wall-defence camera. On Awake it caches the Camera and its transform and ensures a
 * BlurOptimized component exists with a blur shader. It offers position shakes through DOTween,
 * using presets, inspector fields or explicit values. Each shake records the position first and
 * then tweens back there. It also sets the position, toggles the blur, sets the orthographic size
 * and keeps a dictionary of video clips.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityStandardAssets.ImageEffects;


/// <summary>
/// 城墙防御摄像机
/// </summary>
public class HeroCameraAgent : MonoBehaviour
{

    /// <summary>
    /// These inspector values feed the parameterless DoShake. fadeOut also sets the blur's initial
    /// state in Awake.
    /// </summary>
    public float t;
    public float s;
    public int v;
    public int r;
    public bool fadeOut; 
    public Dictionary<string, VideoClip> videoRes;
    private Camera m_pCamera;
    private Transform m_pTfCamera;
    private BlurOptimized m_pBlur;
    private Vector3 beforeShakePos;

    public enum ShakeEnum
    {                                            //震动类型
        NotShake = 0,                           //无震动
        ShakeSmall,                             //轻微震动
        ShakeBig,                               //震动较大
    }

    private void Awake()
    {
        m_pCamera = GetComponent<Camera>();
        m_pTfCamera = transform;
        m_pBlur = GetComponent<BlurOptimized>();
        if (m_pBlur == null){
            m_pBlur = gameObject.AddComponent<BlurOptimized>();
        }
        // A blur added at run time has no shader, so one is looked up by name.
        if (m_pBlur.blurShader == null){
            m_pBlur.blurShader = Shader.Find("Hidden/FastBlur");
        }
        // The blur starts on or off according to the fadeOut field.
        Blur(fadeOut);
    }

    /// <summary>
    /// 摄像机震动
    /// </summary>
    public void DoShake(ShakeEnum type)
    {
        // NotShake, or any other value, leaves the camera still.
        if (type == ShakeEnum.ShakeSmall)
        {
            DoShake(0.2f,0.03f,20,90,false);
        }
        else if(type == ShakeEnum.ShakeBig)
        {
            DoShake(0.4f, 0.08f, 20, 90, false);
        }
    }

    public void DoShake()
    {
        DoShake(t,s,v,r,fadeOut);
    }
    /// <summary>
    /// 震动
    /// </summary>
    /// <param name="t">震动时间</param>
    /// <param name="s">震动距离</param>
    /// <param name="v">震动频率</param>
    /// <param name="random">扰动范围</param>
    /// <param name="fadeOut">是否渐弱</param>
    public void DoShake(float t,float s, int v, int random, bool fadeOut)
    {
        // A non-positive duration or strength makes the call do nothing.
        if (t<= 0 || s<=0)
        {
            return;
        }


        //震动前记录原点
        beforeShakePos = m_pCamera.transform.position;
        // Once the shake ends, the camera glides back over 0.2 seconds to where it stood before
        // the shake.
        m_pCamera.DOShakePosition(t, s, v, random, fadeOut).OnComplete(()=> {
            m_pCamera.transform.DOMove(beforeShakePos, 0.2f);

        });
    }

    public void SetPos(Vector3 pos)
    {
        m_pTfCamera.position = pos;
    }

    public void Blur(bool open)
    {
        if (m_pBlur == null)
        {
            return;
        }
        m_pBlur.enabled = open;
    }

    public void SetCameraSize(float size)
    {
        if (m_pCamera != null)
        {
            // This only changes what is seen when the camera is orthographic.
            m_pCamera.orthographicSize = size;
        }
    }

    public void CacheVideoRes(Dictionary<string,VideoClip> cache)
    {
        videoRes = cache;
    }

    public void PlayVideo()
    {


    }
}
