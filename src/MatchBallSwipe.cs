/*
 * Turns a swipe seen through the shooting camera into a shot. A press that misses any "3DCollider"
 * arms a swipe, and an upward drag over "BallPrefab" starts recording a line and a timer while the
 * power bar updates. Releasing over "GoalLine" derives power from swipe time and shootingAttr,
 * scatters the target inside a scaled aim circle, and takes spin from the line's curvature. The
 * result goes to PitchInputHandler, and timedOut then blocks further swipes until it is cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MatchBallSwipe : MonoBehaviour {
	private Vector2 startingPos = new Vector2();
	private bool startedSwiping = false;
	private bool startedPressing = false;

	/// <summary>
	/// World-unit threshold for adding line points. It is also compared with the screen-pixel drag
	/// distance when arming a swipe, where almost any movement passes.
	/// </summary>
	private float swipingSegmentDistance = 0.005f;
	private Vector3 lastPoint;

	/// <summary>
	/// While true, presses are ignored and a release sends no shot.
	/// </summary>
	public bool timedOut = false;
	private List<Vector2> linePoints = new List<Vector2> ();
	LineRenderer line;
	SeController seController;

	private float timeTakenToSwipe;

	public float shootingAttr;
	public float accurateFactor = 1f;


	/// <summary>
	/// Power timing windows. shootingAttr from 0 to 100 moves the full-power limit from 0.03 to 0.2
	/// s and the zero-power limit from 0.4 to 1.5 s, so a higher rating is more forgiving.
	/// </summary>
	private float fastestBestShotTime = 0.03f; //times are in seconds
	private float fastestWorstShotTime = 0.2f;
	private float slowestBestShotTime = 0.4f;
	private float slowestWorstShotTime = 1.5f;

	public float heightAdjust = 8.68f;
	private float minSwipeDistancePenalty = 0.08f;

	GameObject swipeAimer;
	GameObject shotCircle;

	public bool isAccurateShot = false;

	void Start () {
		line = GetComponent<LineRenderer> ();
		line.positionCount = 0;
		swipeAimer = this.transform.Find ("SwipeAimer").gameObject;
		swipeAimer.SetActive (false);
		shotCircle = GameObject.Find ("ShotCircleCalculator");

		shotCircle.SetActive (false);
	}

	void Update () {
		if ((seController == null) && (GameObject.Find ("PitchHolder") != null)) {
			seController = GameObject.Find ("PitchHolder").GetComponent<SeController> ();
		}

		if (seController != null) {
			this.transform.position = seController.GetShootingCamera ().transform.position;
			this.transform.rotation = seController.GetShootingCamera ().transform.rotation;
			if (seController.GetShootingCamera ().enabled) {
				if (Input.GetMouseButton (0) && !timedOut) {
					if (startedSwiping) {
						Vector2 screenPos = Input.mousePosition;
						Vector3 point = seController.GetShootingCamera ().ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 0.5f));
						// Points nearer than the threshold to the last kept point are dropped.
						// linePoints keeps the matching screen positions for the curvature step.
						if (Vector3.Distance (point, lastPoint) > swipingSegmentDistance) {
							line.positionCount++;
							line.SetPosition (line.positionCount - 1, point);
							lastPoint = point;
							linePoints.Add(screenPos);
						}

						// Live power preview, computed before this frame's time is added. For
						// shootingAttr 50, best is 0.115 s and worst is 0.95 s, so 0.5 s gives 1 -
						// 0.385/0.835, about 0.54, shown as 54.
						float percent = shootingAttr / 100f;
						float chosenBestTime =fastestBestShotTime + ((fastestWorstShotTime - fastestBestShotTime) * percent);
						float chosenWorstTime = slowestBestShotTime + ((slowestWorstShotTime - slowestBestShotTime) * percent);

						float shootPower = 0f;
						if (timeTakenToSwipe > chosenWorstTime) {
							shootPower = 0f;
						} else if (timeTakenToSwipe < chosenBestTime) {
							shootPower = 1f;
						} else {
							shootPower = 1f - ((timeTakenToSwipe - chosenBestTime) / (chosenWorstTime - chosenBestTime));
						}
						int powerRound = Mathf.RoundToInt (shootPower * 100);
						GameObject.Find("MatchCanvas/3DShootUI/ShotPowerBar").GetComponent<ShotPowerBar>().SetPower(powerRound, true);

						timeTakenToSwipe += Time.deltaTime;
					} else {
						Ray ray = seController.GetShootingCamera ().ScreenPointToRay (Input.mousePosition);
						RaycastHit[] hits = Physics.RaycastAll (ray, 100);
						if (startedPressing) {
							Vector2 screenPos = Input.mousePosition;
							// Angle from straight up on screen. Under 100 degrees accepts upward
							// and sideways drags and rejects mostly downward ones.
							float angle = Vector2.Angle (new Vector2 (0f, 1f), (screenPos - startingPos).normalized);
							if (Vector2.Distance (startingPos, screenPos) > swipingSegmentDistance && angle < 100f && hits.Length != 0) {
								for (int i = 0; i < hits.Length; i++) {
									if (hits [i].transform.name == "BallPrefab") {
										startedSwiping = true;
										lastPoint = seController.GetShootingCamera ().ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 0.5f));
										line.positionCount = 0;
										timeTakenToSwipe = 0f;

										linePoints = new List<Vector2> ();
										linePoints.Add(screenPos);
									}
								}
							}
						} else {
							// Presses on an ability button's "3DCollider" never arm a swipe, so
							// tapping those buttons cannot start a shot.
							bool isUI = false;
							if (hits.Length != 0) {
								for (int i = 0; i < hits.Length; i++) {
									if (hits [i].transform.name == "3DCollider") {
										isUI = true;
									}
								}
							}

							if (!isUI) {
								startedPressing = true;
								startingPos = Input.mousePosition;
							}
						}
					}
				} else {//when mouse is up
					startedPressing = false;
					if (startedSwiping) {
						startedSwiping = false;
						StartCoroutine (HideLineAfterDelay ());

						if (!timedOut) {
							SwingometerController.ShotInfo shotInfo = new SwingometerController.ShotInfo ();
							Ray ray = seController.GetShootingCamera ().ScreenPointToRay (Input.mousePosition);

							Debug.DrawRay (ray.origin, ray.direction, Color.red, 5.0f);

							RaycastHit[] hits = Physics.RaycastAll (ray, 100);
							if (hits.Length != 0) {
								for (int i = 0; i < hits.Length; i++) {
									if (hits [i].transform.name == "GoalLine") { 
										Vector2 screenPos = Input.mousePosition;
										Vector3 point = seController.GetShootingCamera ().ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 0.5f));
										line.positionCount++;
										line.SetPosition (line.positionCount - 1, point);
										lastPoint = point;
										linePoints.Add(screenPos);
										swipeAimer.transform.position = point;

										float sliderPercent = shootingAttr / 100f;
										float chosenBestTime = fastestBestShotTime + ((fastestWorstShotTime - fastestBestShotTime) * sliderPercent);
										float chosenWorstTime = slowestBestShotTime + ((slowestWorstShotTime - slowestBestShotTime) * sliderPercent);

										if (timeTakenToSwipe > chosenWorstTime) {
											shotInfo.power = 0f;
										} else if (timeTakenToSwipe < chosenBestTime) {
											shotInfo.power = 1f;
										} else {
											shotInfo.power = 1f - ((timeTakenToSwipe - chosenBestTime) / (chosenWorstTime - chosenBestTime));
										}

										// Swipes whose world start and end lie less than 0.08
										// apart lose half their power.
										if (Vector2.Distance (line.GetPosition (0), line.GetPosition (line.positionCount - 1)) < minSwipeDistancePenalty) {
											shotInfo.power *= 0.5f;
										}

										float xMax = 45f;
										#region Height Calc

										// Sideways ball speed is clamped to 45 and mapped to 1 -
										// speed/45. A still ball gives 1, and one moving at 45 or
										// faster gives 0.
										float ballXSpeed = Mathf.Abs (seController.sm.match.ball.getPosition (0f).vx);
										if (ballXSpeed > xMax) {
											ballXSpeed = xMax;
										}
										float ballXPerc = ballXSpeed / xMax;
										ballXPerc = Mathf.Pow(1f - ballXPerc, 1);
										#endregion

										Vector3 shootingTarget = hits [i].point;

										shotCircle.SetActive(true);
										Transform circleTrans = shotCircle.transform;
										circleTrans.position = shootingTarget;

										Vector3 circleScale = new Vector3(0.08f, 0.08f, 0.08f);
										// Circle scale is 0.08 times a factor from 0.8 to 1.5 set
										// by ballXPerc, times accurateFactor for an accurate shot,
										// times the rating factor below.
										float distPenalty = 0.7f * ballXPerc;
										circleScale *= (0.8f + distPenalty);
										if (isAccurateShot) {
											circleScale *= accurateFactor;
										}

										// A shootingAttr of 0 gives a factor of 2.5. A
										// shootingAttr of 100 gives a penalty of 0, which is
										// raised to 0.01, so the factor is 1.01.
										float eyeComPerc = 1f - sliderPercent;
										float penalty = (1.5f * eyeComPerc);
										if (penalty == 0f) {
											penalty = 0.01f;
										}
										circleScale *= (1f + penalty);

										circleTrans.localScale = circleScale;

										// The random point is local to the scaled circle, so its
										// world offset grows with the circle.
										Vector3 innerTargetLocalPos = UnityEngine.Random.insideUnitCircle;
										circleTrans.Find("InnerTarget").localPosition = innerTargetLocalPos;
										shootingTarget += innerTargetLocalPos;

										Vector3 relativePoss = (seController.GetShootingCamera().transform.position - circleTrans.position);
										Quaternion rotation = Quaternion.LookRotation(relativePoss);

										circleTrans.rotation = rotation;



										Vector3 insideTargetPos =  seController.GetShootingCamera().transform.position;

										// A ray from the camera through the offset InnerTarget
										// replaces the target with the point where it meets
										// GoalLine.
										Ray newRay = new Ray (insideTargetPos, circleTrans.Find ("InnerTarget").position - insideTargetPos);
										RaycastHit[] hitsInside = Physics.RaycastAll (newRay, 100);
										if (hitsInside.Length != 0) {
											for (int h = 0; h < hitsInside.Length; h++) {
												if (hitsInside [h].transform.name == "GoalLine") {
													shootingTarget = hitsInside [h].point;
												}
											}
										}

										// Direction is target x times 16. Height uses only y above
										// 4.28: with the default heightAdjust, y of 4.58 gives 0.3
										// * 8.68 * 0.92, about 2.40, and the result is capped at
										// 3.7.
										shotInfo.direction = shootingTarget.x * 2.5f * 6.4f;
										float heightDiff = shootingTarget.y - 4.28f;
										if (heightDiff < 0) {
											heightDiff = 0f;
										}
										shotInfo.height = (heightDiff) * heightAdjust * 0.92f;
										if (shotInfo.height > 3.7f) {
											shotInfo.height = 3.7f;
										}										v3d pitchTarget = seController.worldToPitch(shootingTarget);

										// Curvature uses the screen-space points, and spinX is
										// negated.
										Vector2 calcedCurve = CalcPolyLineCurvature (linePoints, true);
										shotInfo.spinX = -calcedCurve.x; //Invert as this has to be swapped over to be consistent with the plane we're technically on currently
										shotInfo.spinY = calcedCurve.y;

										//send shot
										PitchInputHandler pinputH = GameObject.Find ("PitchInput").GetComponent<PitchInputHandler>();
										pinputH.SwipeToShootLogic (shotInfo, 0);

										TutorialUI tut = GameObject.Find ("MatchActions").GetComponent<TutorialUI>();
										if (tut.shootPointerHandVisible) {
											tut.HideShootingDragPointer ();
										}

										// shotMade and timedOut together stop further shots. The
										// accuracy boost is cleared so it applies to one shot
										// only.
										seController.shotMade = true; //this is fine to do as the shot is done locally and it serves the purpose of not allowing more shots

										timedOut = true;
										isAccurateShot = false;
										accurateFactor = 1f;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	IEnumerator HideLineAfterDelay() {
		yield return new WaitForSeconds (0.5f);
		line.positionCount = 0;
		swipeAimer.SetActive (false);

		yield return new WaitForSeconds (1f);
		shotCircle.SetActive (false);
	}

	/// <summary>
	/// Returns x as the mean signed turn, with 45 degrees mapped to 1 and the result clamped to
	/// -1..1. When calcY is set, y is a dip amount of at most 0.4. Fewer than three points give an
	/// x of 0, and calling with calcY on an empty list throws.
	/// </summary>
	public static Vector2 CalcPolyLineCurvature(List<Vector2> points, bool calcY) {
		Vector2 curvature = new Vector2 (0,0);

		List<float> angles = new List<float> ();
		float furthestY = 0f;
		for (int i = 0; i < points.Count; i++) {
			if ((i+1) < points.Count) {
				if (i > 0) {
					// Compares the direction from the first point with the latest segment. The
					// last point adds neither an angle nor a value toward furthestY.
					Vector2 Vo = (points[i] - points[0]).normalized;
					Vector2 Vi = (points[i] - points[i-1]).normalized;
					float angle = Vector2.Angle (Vo, Vi);

					// Vector2.Angle is unsigned. A positive cross z turns angle a into 360 - a -
					// 360 = -a, which gives the turn a sign.
					float cross = Vector3.Cross(Vo,Vi).z;

					if (cross > 0) {
						angle = 360f - angle;
						if (angle > 180f) {
							angle -= 360f; //will give - symbol so it knows direction of spin
						}
					}

					angles.Add (angle);
				}

				if (points [i].y > furthestY) {
					furthestY = points [i].y;
				}
			}
		}

		for (int i = 0; i < angles.Count; i++) {
			curvature.x += angles [i];
		}
		if (angles.Count > 0) {
			curvature /= 1f*angles.Count;
		}
		curvature /= 45f;
		if (curvature.x > 0) {
			if (curvature.x > 1) {
				curvature.x = 1;
			}
		} else {
			if (curvature.x < -1) {
				curvature.x = -1;
			}
		}

		if (calcY) {
			// With a highest y of 800 and a last y of 600, 0.75 * 0.85 = 0.6375, so y is 0.3625. A
			// last point at or above the highest leaves y at 0.
			if (points [points.Count - 1].y < furthestY) {
				float perc = points [points.Count - 1].y / furthestY;
				perc *= 0.85f;
				curvature.y = 1f - perc;
				if (curvature.y > 0.4f) {
					curvature.y = 0.4f;
				}
			}
		}

		return curvature;
	}
}
