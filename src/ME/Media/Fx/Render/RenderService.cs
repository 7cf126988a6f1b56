/*
 * Keeps a list of IRenderable objects for a camera and calls DoRender on each one after that
 * camera renders. Get finds or adds the service on a camera.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ME.Media.Fx.Render {

    public class RenderService : MonoBehaviour {

        private List<IRenderable> _post = new List<IRenderable>();

        public int size { get { return this._post.Count; } }
        
        public static RenderService Get(Camera cam) {
            var service = cam.GetComponent<RenderService>();
            if (service == null) service = cam.gameObject.AddComponent<RenderService>(); 
            return service;
        }

        public void AddPostRender(IRenderable obj) {
            // Duplicates are allowed: an object added twice renders twice, and RemovePostRender
            // takes out one occurrence.
            _post.Add(obj);
        }
        
        public void RemovePostRender(IRenderable obj) {
            _post.Remove(obj);
        }

        void OnPostRender() {
            
            // Null entries are dropped during the pass, since the index advances only after a call
            // and the count shrinks on each removal. e.g. [a, null, b] renders a and b and leaves
            // [a, b].
            var count = this._post.Count;
            var i = 0;
            while (i < count) {
                var del = this._post[i];
                if (del != null) {
                    del.DoRender();
                    ++i;
                } else {
                    this._post.RemoveAt(i);
                    --count;
                }
            }

        }
        
    }

}
