/*
 * Full-screen image effect: on each rendered frame the four values in currentSettings are written
 * to shader properties on the inherited material, and the camera image is blitted through that
 * material to the destination.
 */
using System;
using UnityEngine;

namespace ELNEVEX {
	[AddComponentMenu("Image Effects/SG PostProc")]
	[ExecuteInEditMode]
	public class SG_PostProc : ImageEffectBase {

        public enum Mode {
            GUARD,
            THIEF,
            ZOMBIE
        }

        [Serializable]
        public class PPSettings {
            public float in_black = 0.0f;
            public float saturation = 1.0f;
            public Color tint = Color.white;
            public float in_white = 1.0f;
        }

        /// <summary>
        /// Edited in the inspector and read on every rendered frame, so a change made at runtime
        /// shows on the next frame.
        /// </summary>
        public PPSettings currentSettings;

		// Called by the camera to apply the image effect
		void OnRenderImage (RenderTexture source, RenderTexture destination) {
            // Shader
            material.SetFloat("_Saturation",currentSettings.saturation);
            material.SetColor("_Tint",currentSettings.tint);
            material.SetFloat("in_black",currentSettings.in_black);
            material.SetFloat("in_white",currentSettings.in_white);
            Graphics.Blit(source, destination, material);
		}
	}
}
