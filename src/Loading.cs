/*
 * Loads a scene asynchronously with activation held back, and moves a progress image one percent
 * per frame toward the real load progress. Once the displayed value reaches 100, it lets the scene
 * activate and stops updating.
 */
using UnityEngine;
using UnityEngine.UI;


public class Loading : MonoBehaviour {
	public int scene;
	public RectTransform progressImage;
	private AsyncOperation op;
	private int displayProgress = 0;
	private int toProgress = 0;

	private bool isLoading = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isLoading == true) {
			// Unity holds progress at 0.9 while activation is withheld, so past that point the
			// target is forced to 100.
			if (op.progress < 0.9f) {
				toProgress = (int)(op.progress * 100);
				if (displayProgress < toProgress) {
					// At most one step per frame, so the bar advances smoothly even when load
					// progress jumps.
					++displayProgress;	
					SetLoadingPercentage (displayProgress);
				}					
			} else {
				toProgress = 100;
				SetLoadingPercentage (displayProgress);
				if (displayProgress < toProgress) {
					++displayProgress;	
					SetLoadingPercentage (displayProgress);
				}
				if (displayProgress >= 100) {
					op.allowSceneActivation = true;
					isLoading=false;
				}
			}



		}
	}

	void OnEnable(){
		SoundManage.Instance.StopBGM ();
		
		SetLoadingPercentage(displayProgress);
		op = Application.LoadLevelAsync (scene);
		op.allowSceneActivation = false;
		isLoading = true;
	}

	/// <summary>
	/// Sets the loading percentage.设置进度条的位置
	/// </summary>
	/// <param name="progress">Progress.</param>
	private void SetLoadingPercentage (int progress) {
		// Moves the image 1.5 units diagonally per percent; for example, 40 gives (60, 60).
		progressImage.anchoredPosition3D = new Vector3 (progress *1.5f,progress*1.5f, 0f);
	}
}
