 /*
  * Fades a cloud material's _Alpha in and out on a timed loop. While _open it waits
  * _cloudContainTime seconds, then fades alpha down for 4 seconds; while closed it waits
  * _checkTime seconds, then fades back up, flipping _open at the end of each fade.
  */
 using UnityEngine;

 public class CloudCtrl : MonoBehaviour
 {
     private Material _mat;
     public bool _open = true;
     public bool _inChange = false;
     public float _alphaNum = 1;
     public float _timer = 0;
     public float _checkTime = 15;
     public float _cloudContainTime = 5;

     void Start()
     {
         _mat = GetComponent<MeshRenderer>().material;
     }

     void FixedUpdate()
     {
         if (_inChange)
         {
             _timer += Time.deltaTime;
             if (_open)
             {
                 // At 1/4 per second, a 4-second fade moves alpha by about 1, for example from 1
                 // to about 0; the value is not clamped.
                 _alphaNum -= Time.deltaTime / 4;
             }
             else
             {
                 _alphaNum += Time.deltaTime / 4;
             }

             _mat.SetFloat("_Alpha", _alphaNum);

             if (_timer >= 4)
             {
                 _open = !_open;
                 _inChange = false;
                 _timer = 0;
             }
         }
         else
         {
             // One _timer serves both the waiting and the fading phase, so it is reset to 0
             // whenever the phase changes.
             _timer += Time.deltaTime;
             if (_open)
             {
                 if (_timer >= _cloudContainTime)
                 {
                     _inChange = true;
                     _timer = 0;
                 }
             }
             else
             {
                 if (_timer >= _checkTime)
                 {
                     _inChange = true;
                     _timer = 0;
                 }
             }
         }
     }
 }
