/*
 * Disabling this component stops and switches off the object's Animator, then deactivates the
 * object itself.
 */
using UnityEngine;


    public class SkillCoolDownEffect : MonoBehaviour
    {
        private void OnDisable()
        {
            Animator ac = gameObject.GetComponent<Animator>();
            ac.enabled = false;
            ac.Stop();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Deactivating the object also runs OnDisable above while this component is enabled.
        /// </summary>
        private void PlayFinish()
        {
            gameObject.SetActive(false);
        }
    }
