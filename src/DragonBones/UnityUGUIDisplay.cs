/*
 * Shows a DragonBones mesh inside a UGUI canvas by handing an externally built sharedMesh to its
 * CanvasRenderer instead of generating vertices. The texture setter marks the material dirty so
 * the canvas redraws with the new texture. mainTexture falls back to the material's texture when
 * none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    /// <summary>
    /// - Play animation in UGUI interface.
    /// </summary>
    /// <version>DragonBones 4.5</version>
    /// <language>en_US</language>
    /// <summary>
    /// - 在 UGUI 界面播放动画。
    /// </summary>
    /// <version>DragonBones 4.5</version>
    /// <language>zh_CN</language>
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;

        private Texture _Texture;

        public override Texture mainTexture
        {
            get
            {
                return _Texture == null ? material.mainTexture : _Texture;
            }
        }

        public Texture texture
        {
            get
            {
                return _Texture;
            }
            set
            {
                // An unchanged texture returns early, which avoids a needless material rebuild.
                if (_Texture == value)
                {
                    return;
                }
                _Texture = value;
                SetMaterialDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Clearing discards the default rectangle, so only sharedMesh is drawn.
            vh.Clear();
        }

        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            if (canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(sharedMesh);
            }
        }

        private void Update()
        {
            // The mesh is pushed every frame, culled or not, so edits to sharedMesh show without
            // waiting for a canvas rebuild.
            canvasRenderer.SetMesh(sharedMesh);
        }
    }
}
