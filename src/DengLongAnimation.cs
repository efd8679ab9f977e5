/*
 * Plays the clip HuoDong_DengLong_XunHuan on the attached Animation component; Start does nothing.
 */
using UnityEngine;

public class DengLongAnimation : MonoBehaviour {

    void Start() { 
    
    }

    private void PlayAnimation()
    {
        Animation anm = GetComponent<Animation>();
        anm.Play("HuoDong_DengLong_XunHuan");
    } 

}
