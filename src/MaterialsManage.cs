/*
 * Loads the ball, pin and lane textures chosen by the current player from Resources once at start,
 * and assigns them to three materials set in the inspector.
 */
using UnityEngine;

public class MaterialsManage : MonoBehaviour {

	public Material ballMaterial;
	public Material pinMaterial;
	public Material laneMaterial;

	private Texture ballTexture = null;
	private Texture pinTexture = null;
	private Texture laneTexture = null;

	private string ballPath = "Textures/BallTexture/";
	private string pinPath  = "Textures/PinTexture/";
	private string lanePath = "Textures/LaneTexture/";

	void Start () {
		// Indices are zero-based while file names start at 1, so playerBallIndex 0 loads
		// Textures/BallTexture/ball1.
		ballTexture = Resources.Load<Texture>(ballPath+"ball"+(GlobalVariable.currentPlayer.playerBallIndex + 1));
		pinTexture  = Resources.Load<Texture>(pinPath+"ping"+(GlobalVariable.currentPlayer.playerPinIndex + 1));
		laneTexture = Resources.Load<Texture>(lanePath+"dl_"+(GlobalVariable.currentPlayer.playerLaneIndex + 1));
		ballMaterial.SetTexture("_node_9046",ballTexture);
		pinMaterial.SetTexture("_node_9046",pinTexture);
		laneMaterial.mainTexture = laneTexture;
	}

	void Update () {
	}
}
