using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for laying out scenes in code. Objects are made active unless asked otherwise;
/// a button's label is a Text on the button's own object, so `show` prints it under the button's name.
/// </summary>
public static class SceneKit
{
    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Image Picture(string name, GameObject parent, bool active = true)
    {
        Image image = Make<Image>(name, parent, active);
        image.sprite = Art(name);
        return image;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick, string label = null)
    {
        Button button = Make<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        if (label != null) button.gameObject.AddComponent<Text>().text = label;
        return button;
    }

    public static Sprite Art(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static Material Paint(string name)
    {
        return new Material { name = name };
    }

    /// <summary>An object marked as an asset: it never runs itself, only its copies do.</summary>
    public static GameObject Prefab(string name)
    {
        return HostLoop.Asset(new GameObject(name));
    }

    public static Transform At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go.transform;
    }

    public static Loading Loading(GameObject parent)
    {
        Loading loading = Make<Loading>("Loading", parent, false);
        Label("Text", loading.gameObject, "Loading...");
        loading.progressImage = (RectTransform)Make("Progress", loading.gameObject).transform;
        return loading;
    }

    /// <summary>The camera the match managers sit on; its intro clip ends in the event GameStart.</summary>
    public static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        AnimationClip intro = new AnimationClip { name = "CameraIntro", length = 2 };
        intro.AddEvent(new AnimationEvent { time = 2, functionName = "GameStart" });
        camera.AddComponent<Animation>().clip = intro;
        camera.transform.position = GlobalVariable.cameraDefaultPosition;
        camera.transform.rotation = Quaternion.Euler(GlobalVariable.cameraDefaultRotation);
        return camera;
    }

    /// <summary>Ten pins in four rows, index 0 in front, each tagged "Bowl" with the given script.</summary>
    public static GameObject[] Pins<T>(GameObject rack, Action<T, int> setIndex) where T : Component
    {
        float[] x = { 0f, -0.125f, 0.125f, -0.25f, 0f, 0.25f, -0.375f, -0.125f, 0.125f, 0.375f };
        int[] row = { 0, 1, 1, 2, 2, 2, 3, 3, 3, 3 };
        GameObject[] pins = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            pins[i] = Make("Pin" + (i + 1), rack);
            pins[i].tag = "Bowl";
            At(pins[i], x[i], 0, row[i] * 0.22f);
            pins[i].AddComponent<Rigidbody>();
            pins[i].AddComponent<MeshRenderer>();
            setIndex(pins[i].AddComponent<T>(), i);
        }
        return pins;
    }
}
