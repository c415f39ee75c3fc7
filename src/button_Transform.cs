/*
 * Turns an 80-by-80 UI note into a touch-stretchable block that grows over a grid of 80-pixel
 * cells, either directly under the finger or as a follower of a leader note. Each frame Update
 * picks the touch nearest this object, converts it into the parent canvas's local space, copies
 * limits, direction and progress from the leader, and starts or ends a press. LateUpdate then
 * stretches the rect while allowToEnlarge is above -1 (setMyTransform). Once allowToEnlarge is -1,
 * it either snaps the note back or animates the leader toward the block placed by setMouseEndPos
 * (transformPerform). An enlargeProgress of 0.8 is the point where a drag counts as complete, and
 * the two reset methods return the note to its start cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_Transform : MonoBehaviour
{
	/// <summary>
	/// Set on a touch Began over this note while allowToEnlarge is 2. It sends setMyTransform down
	/// the direct-stretch path and is cleared when the touch ends or disappears.
	/// </summary>
	public bool isPressedForTransform;
	/// <summary>
	/// Chosen touch in the parent canvas rect's local coordinates, the same space as localPosition
	/// and myStartPos. It is not refreshed while there is no touch, so the last value persists.
	/// </summary>
	public Vector2 mousePosOnMyRect;
	RectTransform myRectTransform;
	/// <summary>
	/// Overwritten in Start with the parent's RectTransform, so any Inspector value is replaced.
	/// </summary>
	public RectTransform myCanvasRectTransform;
	/// <summary>
	/// Cell centre captured in Start. Every reset and stretch formula measures from it, and a
	/// follower's span checks compare it with the leader's.
	/// </summary>
	public Vector3 myStartPos;
	public GameObject buttonAvatar;
	/// <summary>
	/// Centre the leader moves to in transformPerform. It is computed by setMouseEndPos and reset
	/// to myStartPos.
	/// </summary>
	public Vector3 transformEndPos;

	/// <summary>
	/// Extent of the current drag from the leader's start, counted in 40-pixel steps on each side
	/// and capped at 5. A side is left unchanged when the touch is farther out than that.
	/// </summary>
	public int leftRange;
	public int rightRange;
	public int upperRange;
	public int bottomRange;

	//参照など
	public button_Transform myLeader;
	/// <summary>
	/// Destroyed by transformPerform once the leader reaches transformEndPos.
	/// </summary>
	public GameObject myHintNote;
	public GameObject myHintNote2;
	
	//リンクさせる
	public int allowToEnlarge;
	/// <summary>
	/// Block size in cells. Both start at 1 and are copied from the leader every frame.
	/// </summary>
	public int xTransformLimit;
	public int yTransformLimit;
	/// <summary>
	/// Sum of width and height in cells divided by the sum of the limits. It is 1 at full size, and
	/// 0.8 is the threshold for keeping a stretch.
	/// </summary>
	public float enlargeProgress;
	/// <summary>
	/// 1 grows right and down, 2 left and down, 3 right and up, 4 left and up, as checked in
	/// LateUpdate.
	/// </summary>
	public int transformDir;
	public int myTransAccessStartTime;
	
	void Start()
	{
		isPressedForTransform = false;
		myRectTransform = GetComponent<RectTransform>();
		myCanvasRectTransform = transform.parent.GetComponent<RectTransform>();
		myStartPos = myRectTransform.localPosition;
		transformEndPos = myStartPos;
		xTransformLimit = 1;
		yTransformLimit = 1;
		allowToEnlarge = -1;
	}

	int touchCount;
	Vector3 mousePos;
	int touchID;
	/// <summary>
	/// Runs touch selection, then the leader sync, then press handling. LateUpdate reads the
	/// resulting flag and position in the same frame.
	/// </summary>
	void Update()
	{
		multiTouchCheck();
		if(touchCount > 0)
		{
			// Converted before the leader check, so the position stays current even for notes
			// without a leader.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvasRectTransform, Input.GetTouch(touchID).position, Camera.main, out mousePosOnMyRect);
		}
		if(myLeader)
		{
			xTransformLimit = myLeader.xTransformLimit;
			yTransformLimit = myLeader.yTransformLimit;
			transformDir = myLeader.transformDir;
			enlargeProgress = myLeader.enlargeProgress;
			if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
			{
				GetComponent<Image>().color = new Color(1,1,1,0);
			}
		}
		else
		{
			// Notes without a leader never start or end a press here.
			return;
		}
		if(touchCount > 0)
		{
			if(Input.GetTouch(touchID).phase.Equals(TouchPhase.Began))//タッチした瞬間の位置が自分の上なら開始
			{
				if(allowToEnlarge == 2)
				{
					// Hit test against the 80-pixel square centred on this note's current
					// position, using 40 as half a cell.
					if(mousePosOnMyRect.x > myRectTransform.localPosition.x - 40 && mousePosOnMyRect.x < myRectTransform.localPosition.x + 40 && mousePosOnMyRect.y > myRectTransform.localPosition.y - 40 && mousePosOnMyRect.y < myRectTransform.localPosition.y + 40)
					{
						// The sound plays only on the first Began frame of a press, since the flag
						// is set right after.
						if(!isPressedForTransform)
						{
							if(Application.platform == RuntimePlatform.Android)
							{
								GameObject.FindGameObjectWithTag("pull").GetComponent<AndroidAudioBypass.BypassAudioSource>().Play();
							}
							else
							{
								GameObject.FindGameObjectWithTag("BypassManager").GetComponent<AudioSource>().PlayOneShot(GameObject.FindGameObjectWithTag("BypassManager").GetComponent<bypassSECtrol>().SEs[5]);
							}
						}
						isPressedForTransform = true;
					}
				}
			}
			if(Input.GetTouch(touchID).phase.Equals(TouchPhase.Ended))//自分がPressしている状態で、タッチが消えたら開始
			{
				if(isPressedForTransform)
				{
					isPressedForTransform = false;
					// A release below 0.8 snaps the note back to its start cell. At 0.8 or more
					// the stretch is left for transformPerform.
					if(enlargeProgress < 0.8f)
					{
						myRectTransform.localPosition = myStartPos;
						myRectTransform.sizeDelta = new Vector2(80,80);
					}
				}
				else
				{
					// Followers that were never pressed are also restored and made opaque when the
					// touch ends with progress below 0.8.
					if(myLeader && enlargeProgress < 0.8f)
					{
						myRectTransform.localPosition = myStartPos;
						myRectTransform.sizeDelta = new Vector2(80,80);
						GetComponent<Image>().color = new Color(1,1,1,1);
					}//大きいNoteについてサイズが変わった時に元に戻す処理
				}
			}
		}
		else
		{
			// With all touches gone, a pending press is cancelled the same way as a release.
			if(isPressedForTransform)
			{
				if(enlargeProgress < 0.8f)
				{
					myRectTransform.localPosition = myStartPos;
					myRectTransform.sizeDelta = new Vector2(80,80);
					GetComponent<Image>().color = new Color(1,1,1,1);
				}
				isPressedForTransform = false;
			}
		}
	}
	
	void LateUpdate()
	{
		// The four checks reject a touch outside the block this drag may cover: xTransformLimit by
		// yTransformLimit cells, with the leader's start as the corner cell. For example, with the
		// leader at (0,0), direction 1 and limits 3 by 2, the touch must lie within x -40 to 200
		// and y -120 to 40. A rejected touch leaves the rect unchanged this frame. myLeader must
		// be set whenever allowToEnlarge is above -1.
		if(allowToEnlarge > -1)
		{
			if(transformDir == 1 && (mousePosOnMyRect.x < myLeader.myStartPos.x - 40 || mousePosOnMyRect.y > myLeader.myStartPos.y + 40 || mousePosOnMyRect.x > myLeader.myStartPos.x + xTransformLimit * 80 - 40 || mousePosOnMyRect.y < myLeader.myStartPos.y - yTransformLimit * 80 + 40))
			{
				return;
			}
			if(transformDir == 2 && (mousePosOnMyRect.x > myLeader.myStartPos.x + 40 || mousePosOnMyRect.y > myLeader.myStartPos.y + 40 || mousePosOnMyRect.x < myLeader.myStartPos.x - xTransformLimit * 80 + 40 || mousePosOnMyRect.y < myLeader.myStartPos.y - yTransformLimit * 80 + 40))
			{
				return;
			}
			if(transformDir == 3 && (mousePosOnMyRect.x < myLeader.myStartPos.x - 40 || mousePosOnMyRect.y < myLeader.myStartPos.y - 40 || mousePosOnMyRect.x > myLeader.myStartPos.x + xTransformLimit * 80 - 40 || mousePosOnMyRect.y > myLeader.myStartPos.y + yTransformLimit * 80 - 40))
			{
				return;
			}
			if(transformDir == 4 && (mousePosOnMyRect.x > myLeader.myStartPos.x + 40 || mousePosOnMyRect.y < myLeader.myStartPos.y - 40 || mousePosOnMyRect.x < myLeader.myStartPos.x - xTransformLimit * 80 + 40 || mousePosOnMyRect.y > myLeader.myStartPos.y + yTransformLimit * 80 - 40))
			{
				return;
			}//方向の判定式
			
			setMyTransform();
			
		}
		else
		{
			// With allowToEnlarge back at -1, the note either snaps back or finishes the stretch.
			transformPerform();
		}
	}

	/// <summary>
	/// Keeps the index of the touch whose world point, projected at depth 100 by Camera.main, lies
	/// nearest this object. The sentinel of 10000 on every axis lets the first touch win unless it
	/// is even farther. touchID is left unchanged when there are no touches.
	/// </summary>
	void multiTouchCheck()
	{
		touchCount = Input.touchCount;
		if(touchCount > 0)
		{
			mousePos = new Vector3(10000,10000,10000);
			for(int i = 0; i < touchCount; i++)
			{
				Vector3 tempMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y,100));
				if(Vector3.Distance(mousePos, transform.position) > Vector3.Distance(tempMousePos, transform.position))
				{
					mousePos = tempMousePos;
					touchID = i;
				}
			}
		}
	}
	
	/// <summary>
	/// Soft reset: followers drop their leader while a leader keeps pointing at itself. Only a
	/// stretch below 0.8 is undone, so a completed block survives. Expects myLeader to be set.
	/// </summary>
	public void lowerResetTransform()
	{
		allowToEnlarge = -1;
		if(this.gameObject == myLeader.gameObject)
		{
		}
		else
		{
			myLeader = null;
		}
		if(enlargeProgress < 0.8f)
		{
			GetComponent<RectTransform>().localPosition = myStartPos;
			GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
			GetComponent<Image>().color = new Color(1,1,1,1);
			enlargeProgress = 0;
		}
	}

	/// <summary>
	/// Full reset to an idle 1-by-1 note with no leader, whatever the progress.
	/// </summary>
	public void resetTransform()
	{
		allowToEnlarge = -1;
		enlargeProgress = 0;
		xTransformLimit = 1;
		yTransformLimit = 1;
		transformEndPos = myStartPos;
		myLeader = null;
		GetComponent<RectTransform>().localPosition = myStartPos;
		GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
		GetComponent<Image>().color = new Color(1,1,1,1);
	}
	
	/// <summary>
	/// Stores the direction and the size in cells, then places transformEndPos at the centre of the
	/// block whose corner cell is centred at pos, shifting half a cell per extra cell. For example,
	/// pos (0,0), direction 1 and limits 3 by 2 give (80, -40, 0).
	/// </summary>
	public void setMouseEndPos(Vector3 pos, int dir, int xLimit, int yLimit)
	{
		transformDir = dir;
		xTransformLimit = xLimit;
		yTransformLimit = yLimit;
		if(transformDir == 1)
		{
			transformEndPos = new Vector3(pos.x + 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0);
		}
		else if(transformDir == 2)
		{
			transformEndPos = new Vector3(pos.x - 40 * (xTransformLimit - 1), pos.y - 40 * (yTransformLimit - 1), 0);
		}
		else if(transformDir == 3)
		{
			transformEndPos = new Vector3(pos.x + 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0);
		}
		else if(transformDir == 4)
		{
			transformEndPos = new Vector3(pos.x - 40 * (xTransformLimit - 1), pos.y + 40 * (yTransformLimit - 1), 0);
		}
	}

	public Vector3 getTransformEndPos()
	{
		return transformEndPos;
	}
	
	/// <summary>
	/// Size in cells, not pixels.
	/// </summary>
	public Vector2 getNoteSize()
	{
		return new Vector2(xTransformLimit, yTransformLimit);
	}
	
	public void resetButton()
	{
	}

	/// <summary>
	/// Handles a LateUpdate frame while allowToEnlarge is above -1. A pressed note stretches under
	/// the finger; an unpressed one reacts to its leader's drag by shrinking toward the touch or
	/// fading. Progress of 0.8 or more at the end sets allowToEnlarge to -1.
	/// </summary>
	void setMyTransform()
	{
		if(isPressedForTransform)
		{
			// Past the right edge, the rect is rebuilt to span from the start cell's left edge to
			// the touch: the centre is their midpoint and the width is twice the centre-to-touch
			// gap. With start x 0 and touch x 100, the centre becomes 30 and the width 140.
			// Directions 2 and 4 ignore this side.
			if(mousePosOnMyRect.x > myRectTransform.localPosition.x + 40)
			{
				if(transformDir == 2 || transformDir == 4)
				{
				}
				else
				{
					myRectTransform.localPosition = new Vector3((myStartPos.x - 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
					myRectTransform.sizeDelta = new Vector2((+mousePosOnMyRect.x - myRectTransform.localPosition.x  ) * 2, myRectTransform.rect.height);
				}
			}
			else if(mousePosOnMyRect.x < myRectTransform.localPosition.x - 40)
			{
				if(transformDir == 1 || transformDir == 3)
				{
				}
				else
				{
					// Mirror of the right-hand case, anchored at the start cell's right edge.
					// Directions 1 and 3 ignore this side.
					myRectTransform.localPosition = new Vector3((myStartPos.x + 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
					myRectTransform.sizeDelta = new Vector2((myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2, myRectTransform.rect.height);
				}
			}
			else
			{
				// A touch inside the current width returns the horizontal extent to one cell at
				// the start column.
				myRectTransform.localPosition = new Vector3(myStartPos.x, myRectTransform.localPosition.y, 0);
				myRectTransform.sizeDelta = new Vector2(80, myRectTransform.rect.height);
			}

			// The vertical pass repeats the scheme: directions 1 and 2 may not grow up, and 3 and
			// 4 may not grow down.
			if(mousePosOnMyRect.y > myRectTransform.localPosition.y + 40)
			{
				if(transformDir == 1 || transformDir == 2)
				{
				}
				else
				{
					myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, (myStartPos.y - 40 + mousePosOnMyRect.y) / 2, 0);
					myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width, (+mousePosOnMyRect.y - myRectTransform.localPosition.y  ) * 2);
				}
			}
			else if(mousePosOnMyRect.y < myRectTransform.localPosition.y - 40)
			{
				if(transformDir == 3 || transformDir == 4)
				{
				}
				else
				{
					myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, (myStartPos.y + 40 + mousePosOnMyRect.y) / 2, 0);
					myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width, (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2);
				}
			}
			else
			{
				myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myStartPos.y, 0);
				myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width, 80);
			}
			
			// Size is capped at the limits first. The centre is then kept within half a cell per
			// extra cell of the start, so the block stays inside its allowed footprint.
			if(myRectTransform.sizeDelta.x / 80 > xTransformLimit)
			{
				myRectTransform.sizeDelta = new Vector2(xTransformLimit * 80, myRectTransform.sizeDelta.y);
			}
			if(myRectTransform.sizeDelta.y / 80 > yTransformLimit)
			{
				myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, yTransformLimit * 80);
			}
			
			if(myRectTransform.localPosition.y > myStartPos.y + 40 * (yTransformLimit - 1))
			{
				myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myStartPos.y + 40 * (yTransformLimit - 1), 0);
			}
			if(myRectTransform.localPosition.y < myStartPos.y - 40 * (yTransformLimit - 1))
			{
				myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myStartPos.y - 40 * (yTransformLimit - 1), 0);
			}
			if(myRectTransform.localPosition.x > myStartPos.x + 40 * (xTransformLimit - 1))
			{
				myRectTransform.localPosition = new Vector3(myStartPos.x + 40 * (xTransformLimit - 1), myRectTransform.localPosition.y, 0);
			}
			if(myRectTransform.localPosition.x < myStartPos.x - 40 * (xTransformLimit - 1))
			{
				myRectTransform.localPosition = new Vector3(myStartPos.x - 40 * (xTransformLimit - 1), myRectTransform.localPosition.y, 0);
			}
			// With limits 3 by 2, an unstretched 80-by-80 note gives (1+1)/5 = 0.4, and the full
			// 240-by-160 block gives 1.0.
			enlargeProgress = (myRectTransform.sizeDelta.x + myRectTransform.sizeDelta.y)/80 / (xTransformLimit + yTransformLimit);
		}
		else
		{
			// Unpressed notes react only while the leader accepts drags and the chosen touch is
			// moving or held.
			if(myLeader.allowToEnlarge == 2)
			{
				if(touchCount > 0)
				{
					if(Input.GetTouch(touchID).phase.Equals(TouchPhase.Moved) || Input.GetTouch(touchID).phase.Equals(TouchPhase.Stationary))
					{
						// Needs progress at least 0.1 above the 1-by-1 baseline of 2 / (x + y).
						// The progress here is the leader's value, copied in Update.
						if(enlargeProgress > 2f/ (xTransformLimit + yTransformLimit) + 0.1f)
						{
							//親regionを超えた時にノーツがputtingから消えるようにする
							if(mousePosOnMyRect.x - myLeader.myStartPos.x > -40)
							{
								// Each branch adds one step per further 40 pixels from the
								// leader's start. An x offset of -130 fails -40, -80 and -120 and
								// passes -160, giving leftRange 3. The other sides use the same
								// thresholds on their own sign and axis.
								leftRange = 0;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x > -(40 * 1) - 40)
							{
								leftRange = 1;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x > -(40 * 2) - 40)
							{
								leftRange = 2;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x > -(40 * 3) - 40)
							{
								leftRange = 3;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x > -(40 * 4) - 40)
							{
								leftRange = 4;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x > -(40 * 5) - 40)
							{
								leftRange = 5;
							}
							
							if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40)
							{
								rightRange = 0;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40 + 40)
							{
								rightRange = 1;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40 * 2 + 40)
							{
								rightRange = 2;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40 * 3 + 40)
							{
								rightRange = 3;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40 * 4 + 40)
							{
								rightRange = 4;
							}
							else if(mousePosOnMyRect.x - myLeader.myStartPos.x < 40 * 5 + 40)
							{
								rightRange = 5;
							}
							
							if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40)
							{
								upperRange = 0;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40 + 40)
							{
								upperRange = 1;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40 * 2 + 40)
							{
								upperRange = 2;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40 * 3 + 40)
							{
								upperRange = 3;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40 * 4 + 40)
							{
								upperRange = 4;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y < 40 * 5 + 40)
							{
								upperRange = 5;
							}
							
							if(mousePosOnMyRect.y - myLeader.myStartPos.y > -40)
							{
								bottomRange = 0;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y > -(40 * 1) - 40)
							{
								bottomRange = 1;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y > -(40 * 2) - 40)
							{
								bottomRange = 2;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y > -(40 * 3) - 40)
							{
								bottomRange = 3;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y > -(40 * 4) - 40)
							{
								bottomRange = 4;
							}
							else if(mousePosOnMyRect.y - myLeader.myStartPos.y > -(40 * 5) - 40)
							{
								bottomRange = 5;
							}
							
							// When the touch sits on this note while the note is diagonal to the
							// leader, in neither its row nor its column, the note returns to its
							// cell at half opacity.
							if(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) < 40 && Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) < 40 && Mathf.Abs(myRectTransform.localPosition.y - myLeader.myStartPos.y) > 40 && Mathf.Abs(myRectTransform.localPosition.x - myLeader.myStartPos.x) > 40)//指が届いていない時
							{
								myRectTransform.localPosition = myStartPos;
								myRectTransform.sizeDelta = new Vector2(80,80);
								GetComponent<Image>().color = new Color(1,1,1,0.5f);
							}
							
							else if(myStartPos.y >= myLeader.myStartPos.y - 80*bottomRange - 1 && myStartPos.y <= myLeader.myStartPos.y + 80*upperRange + 1 && myStartPos.x >= myLeader.myStartPos.x - 80*leftRange - 1 && myStartPos.x <= myLeader.myStartPos.x + 80*rightRange + 1)//親に格納されたらリサイズ可能にする
							{
								// Reached when this note lies within the leader's current span,
								// with 1 pixel of slack. A touch in this column with unequal left
								// and right spans shrinks the note toward the edge farther from
								// the leader. With start 0, the leader at 160 and touch at 10, the
								// centre becomes -15 and the width 50.
								if(Mathf.Abs(myStartPos.x - mousePosOnMyRect.x) <= 40 && leftRange != rightRange)
								{
									if(myLeader.myStartPos.x >= myStartPos.x && mousePosOnMyRect.x < myStartPos.x + 40)//左方向
									{
										myRectTransform.localPosition = new Vector3((myStartPos.x - 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
										myRectTransform.sizeDelta = new Vector2((+mousePosOnMyRect.x - myRectTransform.localPosition.x  ) * 2, myRectTransform.rect.height);
									}
									else if(myLeader.myStartPos.x < myStartPos.x && mousePosOnMyRect.x > myStartPos.x - 40)//右方向
									{
										myRectTransform.localPosition = new Vector3((myStartPos.x + 40 + mousePosOnMyRect.x) / 2, myRectTransform.localPosition.y, 0);
										myRectTransform.sizeDelta = new Vector2((myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2, myRectTransform.rect.height);
									}
									else
									{
										myRectTransform.localPosition = myStartPos;
										myRectTransform.sizeDelta = new Vector2(80, myRectTransform.sizeDelta.y);
									}
									
									//距離に対して色味のアルファ値の大小
									if(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 40 - 8)
									{
										// d, twice the centre-to-touch gap, equals the width in
										// the shrinking cases. Above 32, opacity runs from 0.86 up
										// to 1 at d = 80; d = 50 gives 18/48 * 0.14 + 0.86 =
										// 0.9125. Between 20 and 32 it runs from 0 to 0.86.
										// Otherwise, followers at 0.8 or more go transparent.
										GetComponent<Image>().color = new Color(1,1,1,(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 - (40 - 8)) / 48 * 0.14f + 0.86f);
									}
									else
									{
										if(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 < 40 - 8 && Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 > 40 - 20)
										{
											GetComponent<Image>().color = new Color(1,1,1,(Mathf.Abs(myRectTransform.localPosition.x - mousePosOnMyRect.x) * 2 - (40 - 20)) / (40 - 28) * 0.86f);
										}
										else
										{
											if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
											{
												GetComponent<Image>().color = new Color(1,1,1,0);
											}
										}
									}
								}
								else if(Mathf.Abs(myStartPos.y - mousePosOnMyRect.y) <= 40 && upperRange != bottomRange)
								{
									// Vertical counterpart for a touch in this note's row,
									// anchored at the edge farther from the leader and using the
									// same opacity ramp.
									if(myLeader.myStartPos.y >= myStartPos.y && mousePosOnMyRect.y < myStartPos.y + 40)//下方向
									{
										myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, (myStartPos.y - 40 + mousePosOnMyRect.y) / 2, 0);
										myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width, (+mousePosOnMyRect.y - myRectTransform.localPosition.y  ) * 2);
									}
									else if(myLeader.myStartPos.y < myStartPos.y && mousePosOnMyRect.y > myStartPos.y - 40)//上方向
									{
										myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, (myStartPos.y + 40 + mousePosOnMyRect.y) / 2, 0);
										myRectTransform.sizeDelta = new Vector2(myRectTransform.rect.width, (myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2);
									}
									else
									{
										myRectTransform.localPosition = myStartPos;
										myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, 80);
									}
									
									//距離に対して色味のアルファ値の大小
									
									if(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 > 40 - 8)
									{
										GetComponent<Image>().color = new Color(1,1,1,(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 - (40 - 8)) / 48 * 0.14f + 0.86f);
									}
									else
									{
										if(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 < 40 - 8 && Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 > 40 - 20)
										{
											GetComponent<Image>().color = new Color(1,1,1,(Mathf.Abs(myRectTransform.localPosition.y - mousePosOnMyRect.y) * 2 - (40 - 20)) / (40 - 28) * 0.86f);
										}
										else
										{
											if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
											{
												GetComponent<Image>().color = new Color(1,1,1,0);
											}
										}
									}
								}
								else
								{
									// A touch in neither this column nor this row restores the
									// cell.
									myRectTransform.localPosition = myStartPos;
									myRectTransform.sizeDelta = new Vector2(80,80);
									if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
									{
										GetComponent<Image>().color = new Color(1,1,1,0);
									}
								}
							}
							else{
								// Outside the leader's span the note is restored to full size and
								// opacity.
								myRectTransform.localPosition = myStartPos;
								myRectTransform.sizeDelta = new Vector2(80,80);
								GetComponent<Image>().color = new Color(1,1,1,1);
							}
						}
					}
				}
			}
			else
			{
				// If the leader stops accepting drags, a touch ending below 0.8 restores the note.
				if(touchCount > 0)
				{
					if(Input.GetTouch(touchID).phase.Equals(TouchPhase.Ended))
					{
						if(enlargeProgress < 0.8f)
						{
							myRectTransform.localPosition = myStartPos;
							myRectTransform.sizeDelta = new Vector2(80,80);
							GetComponent<Image>().color = new Color(1,1,1,1);
						}
					}
				}
			}
		}
		// Reaching 0.8 hands the note to transformPerform from the next LateUpdate.
		if(enlargeProgress >= 0.8f)
		{
			allowToEnlarge = -1;
		}
	}

	/// <summary>
	/// Runs while allowToEnlarge is -1. Below 0.8 the note snaps back. Otherwise, small followers
	/// (width plus height under 140) and faint ones (alpha under 0.6) are hidden, and only the
	/// leader animates toward its full block.
	/// </summary>
	void transformPerform()
	{
		if(enlargeProgress < 0.8f)
		{
			myRectTransform.localPosition = myStartPos;
			myRectTransform.sizeDelta = new Vector2(80,80);
			GetComponent<Image>().color = new Color(1,1,1,1);
			if(isPressedForTransform)
			{
				isPressedForTransform = false;
			}
		}
		else if((myRectTransform.sizeDelta.x + myRectTransform.sizeDelta.y) < 140)
		{
			if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
			{
				GetComponent<Image>().color = new Color(1,1,1,0);
			}
		}
		else if(GetComponent<Image>().color.a < 0.6f)
		{//指がとどかない
			if(this.gameObject != myLeader.gameObject && enlargeProgress >= 0.8f)//id持ちはホログラム
			{
				GetComponent<Image>().color = new Color(1,1,1,0);
			}
		}
		else
		{
			if(this.gameObject == myLeader.gameObject)//posを変えるのは親だけ
			{
				// Sizes grow by 1 pixel per frame toward the limits. While the position is still
				// moving, the size set below replaces them.
				if(myRectTransform.sizeDelta.x / 80 < xTransformLimit)
				{
					myRectTransform.sizeDelta = new Vector2(Mathf.MoveTowards(myRectTransform.sizeDelta.x, xTransformLimit * 80, 1), myRectTransform.sizeDelta.y);
				}
				
				if(myRectTransform.sizeDelta.y / 80 < yTransformLimit)
				{
					myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, Mathf.MoveTowards(myRectTransform.sizeDelta.y, yTransformLimit * 80, 1));
				}
				
				if(Vector3.Distance(myRectTransform.localPosition, transformEndPos) > 0f)
				{
					// Moves at 60 canvas units per second and sizes the rect from its offset to
					// the start, so the far edge stays on the start cell. With start (0,0) and end
					// (80,-40), the size reaches 240 by 160, three by two cells. myLeader is this
					// note here.
					myRectTransform.localPosition = Vector3.MoveTowards(myRectTransform.localPosition, transformEndPos, 60 * Time.deltaTime);
					myRectTransform.sizeDelta = new Vector2(Mathf.Abs(myLeader.myRectTransform.localPosition.x - myStartPos.x) * 2 + 80, Mathf.Abs(myLeader.myRectTransform.localPosition.y - myStartPos.y) * 2 + 80);
				}
				else
				{
					// After arrival, the second hint note is destroyed before the first and the
					// press flag is cleared. Without a first hint note, nothing happens.
					if(myHintNote)
					{
						if(myHintNote2)
						{
							Destroy(myHintNote2);
						}
						isPressedForTransform = false;

						Destroy(myHintNote);
					}
				}
			}
		}
	}
}
