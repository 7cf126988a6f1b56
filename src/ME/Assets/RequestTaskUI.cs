/*
 * Shows one asset request as a row whose label holds the request's path and whose slider follows
 * its progress, while the row holds a reference on the request for as long as it is assigned.
 */
using UnityEngine;

namespace ME.Assets
{
    public class RequestTaskUI : MonoBehaviour
    {
        public UISprite picSprite;
        public UILabel nameLabel;
        public UISlider progressSlider;
        private Request _request;

        public Request request
        {
            get { return _request; }
            // Swapping requests unhooks and releases the old one before referencing and hooking
            // the new one; assigning the same request again does nothing, and assigning null only
            // releases the old one.
            set
            {
                if(_request != value)
                {
                    if(_request != null)
                    {
                        _request.ProgressChanged -= value_ProgressChanged;
                        _request.RemoveReference();
                    }
                    _request = value;
                    if(value != null)
                    {
                        value.AddReference();
                        nameLabel.text = value.path;
                        progressSlider.value = 0;
                        value.ProgressChanged += value_ProgressChanged;
                    }
                }
            }
        }

        void value_ProgressChanged(Request request, float progress)
        {
            progressSlider.value = progress;
        }
    }
}
