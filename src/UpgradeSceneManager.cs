/*
 * Connects the upgrade scene to the UpgradePlayer and MenuSceneChanger components on the object
 * named GameManager. Awake caches both components and tells the upgrade player that the scene has
 * loaded. The first Update makes the secondary scene active and, on ultra-thin devices, widens the
 * camera and changes the height of two canvases. After that, each left mouse press asks for an
 * upgrade step. The public methods pass scene events straight through to UpgradePlayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSceneManager : MonoBehaviour 
{
	UpgradePlayer openingController;
	MenuSceneChanger sceneChanger;
	/// <summary>
	/// The flag is cleared in the first Update that sees it, so the setup block runs for one frame
	/// only.
	/// </summary>
	public bool runOnce = true;

	void Awake()
	{
		openingController = GameObject.Find("GameManager").GetComponent<UpgradePlayer>();
		sceneChanger = GameObject.Find("GameManager").GetComponent<MenuSceneChanger>();

		openingController.UpgradeSceneLoaded();
	}

	void Update()
	{
		if(runOnce)
		{
			Debug.Log("********** UpgradeSceneManager::calling it... ***************");
			sceneChanger.SetSecondarySceneActive(true);

			runOnce = false;
			if(GameManager.instance.isUltraThinDevice)
			{
				Camera cam = GetComponentInChildren<Camera>();
				// The wider field of view shows more of the scene vertically on a tall, narrow
				// screen.
				cam.fieldOfView = 67;

				CanvasScaler faderScaler = GameObject.Find("FaderCanvas").GetComponent<CanvasScaler>();
				// The reference width stays the same and the height becomes 667 divided by
				// thinRatio. With a thinRatio of 0.5, the reference height is 1334.
				faderScaler.referenceResolution = new Vector2(faderScaler.referenceResolution.x, 667f / GameManager.instance.thinRatio);
				CanvasScaler dataBoxScaler = GameObject.Find("Databoxes").GetComponent<CanvasScaler>();
				dataBoxScaler.referenceResolution = new Vector2(dataBoxScaler.referenceResolution.x, 667f / GameManager.instance.thinRatio);

			}
		}

		// This check runs every frame, including the setup frame, so a press on the first frame
		// also advances a step.
		if(Input.GetMouseButtonDown(0))
		{
			openingController.PerformUpgradeStep();
		}

	}



	public void AnimationPhaseFinished()
	{
		openingController.UpgradePhaseComplete();
	}
	
	public void PerformNextOpeningStep()
	{
		openingController.RequestUpgradePlayerStep();
	}


	public void StartProgressBarDecreasing()
	{
		openingController.StartProgressBarDecrease();
	}

	public void PlayParticleBursts()
	{
		openingController.PlayParticleBursts();
	}

	public void DoneAnimatingPlayer()
	{
		openingController.DoneAnimatingPlayer();
	}

	public void DoneAnimatingAbilities()
	{
		openingController.DoneAnimatingAbilities();
	}

	public void MakePlayerCharge()
	{
		openingController.MakePlayerCharge();
	}

	public void MakePlayerBurst()
	{
		openingController.MakePlayerBurst();
	}
}
