/*
 * After the camera renders, draws each listed mesh with pass 0 of the assigned material at its
 * object's world transform. OnEnable sends the light direction to the material as _LitVec, and a
 * missing material keeps the component disabled.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {

    [RequireComponent(typeof(Camera))]
    public class VolumeShaft : MonoBehaviour {

        public Material material;

        public Vector3 lightDirection;
        
        public MeshFilter[] meshFilters;

        void OnEnable(){

            if (this.material == null) {
                this.enabled = false;
                return;
            }
            
            this.material.SetVector("_LitVec", this.lightDirection);
            
        }

        void OnPostRender() {
            
            var cnt = this.meshFilters.Length;
            // SetPass comes first because DrawMeshNow draws with whatever pass is currently set.
            this.material.SetPass(0);

            for (var i=0; i<cnt; ++i) {

                var mf = this.meshFilters[i];
                Graphics.DrawMeshNow(mf.sharedMesh, mf.transform.localToWorldMatrix);
                
            }
            
        }
    }

}
