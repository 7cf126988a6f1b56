/*
 * Yes/no dialog: confirm raises ConfirmHandle with _object as the sender and then closes, and
 * cancel only closes. Close clears all handlers and destroys the dialog. When the dialog has a
 * UIProxy ancestor, it destroys that ancestor's whole object instead of just its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class TwoConfirmUI : Frame
    {
        public Text title;

        List<ParticleSystem> p = new List<ParticleSystem>();

        public event EventHandler ConfirmHandle;

        public string _title
        {
            set
            {
                title.text = value;
            }
        }

        public object _object { get; set; }

        protected override void Start()
        {
            base.Start();
            SetParticleActive(false);
        }

        public void OnConfirmDoSomething()
        {
            if (ConfirmHandle != null)
                ConfirmHandle(_object, EventArgs.Empty);

            // Close runs after the handlers, so they still see the dialog intact.
            Close();
        }

        public void OnCancleDoSomething()
        {
            Close();
        }

		/// <summary>
		/// Close this instance.
		/// </summary>
        public override void Close()
        {
            base.Close();
            ConfirmHandle = null;
            SetParticleActive(true);
            // GetComponentInParent also checks this object itself. DestroyImmediate removes the
            // object in the same frame, so nothing on this dialog may be used after Close.
            var p = gameObject.GetComponentInParent<UIProxy>();
            if (p != null)
                DestroyImmediate(p.gameObject);
            else
                DestroyImmediate(gameObject);
        }
        /// <summary>
		/// Sets the particle active.
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
        void SetParticleActive(bool isActive)
        {
            for (int i = 0, j = p.Count; i < j; i++)
            {
                // Entries that compare equal to null are skipped, which includes particle systems
                // Unity has already destroyed.
                if(p[i] != null)
                    p[i].gameObject.SetActive(isActive);
            }
        }
    }
}
