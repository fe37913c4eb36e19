/*
 * Runs HTTP requests for callers that pass a LuaDelegateType callback, using coroutines on a
 * lazily created component. WWWGet and WWWPost both start the same coroutine, which waits for the
 * request and then calls the callback once, with either the error text or the response body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class BehaviourMgr : MonoBehaviour
{
    private static BehaviourMgr _instance = null;
    /// <summary>
    /// Created on first access by adding the component to the GameMain object's GameObject, so a
    /// GameMain must exist in the scene before the first call.
    /// </summary>
    public static BehaviourMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameMain>().gameObject.AddComponent<BehaviourMgr>();
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    public void WWWGet(string url, LuaDelegateType.DlgtVoid_Str_Str action)
    {
        StartCoroutine(IEnumeratorReqWWW(url, "", "", action));
    }

    public void WWWPost(string url, string postData, string headers,LuaDelegateType.DlgtVoid_Str_Str action)
    {
        StartCoroutine(IEnumeratorReqWWW(url, postData, headers, action));
    }

    IEnumerator IEnumeratorReqWWW(string url, string postData, string headers, LuaDelegateType.DlgtVoid_Str_Str action)
    {
        WWW www = null;
        // Any post data or header text makes this a POST with a body. WWWGet passes two empty
        // strings, so it always takes the plain GET branch below.
        if (!string.IsNullOrEmpty(postData) || !string.IsNullOrEmpty(headers))
        {
            Dictionary<string, string> headerDic = new Dictionary<string, string>();
            // Headers are a flat comma list of name,value pairs: "A,1,B,2" gives A=1 and B=2. With
            // "A,1,B" the count is 3/2=1, so only A=1 is kept and B is dropped. A repeated name
            // makes Dictionary.Add throw.
            string[] headerArray = (headers ?? "").Split(',');
            int dicLenth = (int)headerArray.Length / 2;
            for (int i = 0; i < dicLenth;i++)
            {
                headerDic.Add(headerArray[i * 2], headerArray[i * 2 + 1]);
            }
            byte[] post = Encoding.UTF8.GetBytes(postData);
            www = new WWW(url, post, headerDic);
        }
        else
        {
            www = new WWW(url);
        }

        yield return www;

        // The callback takes the error first and the body second, and the unused one is passed as
        // an empty string.
        if (www.error != null)
        {
            action(www.error, "");
        }
        else
        {
            action("", www.text);
        }
    }
}
