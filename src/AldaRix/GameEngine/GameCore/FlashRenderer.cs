/*
 * Swaps a skinned mesh's shared materials between its originals and copies with the _FLASH shader
 * keyword enabled. The constructor makes one copy per slot, SetState picks which array the
 * renderer uses, and Release puts the originals back and destroys the copies, after which SetState
 * does nothing.
 */
namespace AldaRix.GameEngine.GameCore
{
    using System;
    using UnityEngine;

    internal class FlashRenderer
    {
        private SkinnedMeshRenderer renderer;
        private Material[] orignMats;
        private Material[] flashingMats;

        public FlashRenderer(SkinnedMeshRenderer smr)
        {
            this.renderer = smr;
            // With no renderer both arrays stay null, so SetState and Release leave materials
            // alone.
            if (!this.renderer)
            {
                return;
            }
            this.orignMats = this.renderer.sharedMaterials;
            this.flashingMats = new Material[this.orignMats.Length];
            for (int i = 0; i < this.flashingMats.Length; i++)
            {
                // Null slots stay null in the copy array, keeping its indices matched to the
                // originals.
                if (!this.orignMats[i])
                {
                    continue;
                }
                this.flashingMats[i] = new Material(this.orignMats[i]);
                this.flashingMats[i].EnableKeyword("_FLASH");
            }
        }

        public void Release()
        {
            if (this.renderer && (this.orignMats != null))
            {
                this.renderer.sharedMaterials = this.orignMats;
            }
            if (this.flashingMats != null)
            {
                for (int i = 0; i < this.flashingMats.Length; i++)
                {
                    UnityEngine.Object.Destroy(this.flashingMats[i]);
                }
                this.flashingMats = null;
            }
            this.orignMats = null;
            this.renderer = null;
        }

        public void SetState(bool isFlash)
        {
            if ((this.renderer && (this.orignMats != null)) && (this.flashingMats != null))
            {
                this.renderer.sharedMaterials = !isFlash ? this.orignMats : this.flashingMats;
            }
        }
    }
}
