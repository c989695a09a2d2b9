// Stand-in for the engine's UI (UnityEngine.UI) and its events: texts, images, buttons, and what
// the DragonBones UGUI display needs of a graphic. Nothing is drawn; the state is kept for the
// host to read.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        internal override UnityEventBase Copy()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners.Clear();
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4
    }

    public class VertexHelper
    {
        /// <summary>
        /// Empty in this stub, as nothing is stored, whereas Unity's VertexHelper clears its vertex
        /// and index lists.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class CanvasRenderer : Component
    {
        public bool cull { get; set; }
        /// <summary>The mesh last handed over, for the host to read.</summary>
        public Mesh mesh { get; private set; }

        public void SetMesh(Mesh value)
        {
            mesh = value;
        }
    }

    public abstract class Graphic : Behaviour
    {
        static Material defaultMaterial;
        Material materialValue;
        /// <summary>Set by SetMaterialDirty, cleared by the next PreRender rebuild.</summary>
        public bool isMaterialDirty { get; private set; }

        public virtual Material material
        {
            get { return materialValue ?? (defaultMaterial ?? (defaultMaterial = new Material())); }
            set { materialValue = value; }
        }

        public virtual Texture mainTexture
        {
            get { return material.mainTexture; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public virtual void SetMaterialDirty()
        {
            isMaterialDirty = true;
        }

        public virtual void SetNativeSize()
        {
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            // The mesh is repopulated and the material flag cleared on every PreRender pass, while
            // Unity's Graphic rebuilds geometry and material only when each is marked dirty.
            OnPopulateMesh(new VertexHelper());
            isMaterialDirty = false;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }
}
