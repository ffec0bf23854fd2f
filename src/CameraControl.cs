/*
 * Moves the camera each frame from the state of the GameControl `gc`. In menu state it tweens to
 * the `menuView` pose. With a selected and a defending piece it tweens over their midpoint. When
 * interactions are disabled it tweens over the selected piece or over `gc.cameraFocus`. When
 * interactions are enabled, no tween is running and the pointer is off the UI, it eases rotation
 * back to `angleOffset`, pinch-zooms the orthographic size with two touches, and pans on the XZ
 * plane by dragging a raycast ground point. `firstMousePos` is the drag anchor, with
 * `Vector3.zero` meaning no anchor.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public Vector3 positionOffset;
    public Vector3 angleOffset;
    public float swipeRatioFromCenter;

    Vector3 firstMousePos;
    Vector3 lastMousePos;

    public Vector3 idealPosition;
    public Quaternion idealRotation;

    public GameControl gc;

    public float minY;
    public float maxY;

    public float touchDistance;
    public float newTouchDist;

    public Transform menuView;

    // Start is called before the first frame update
    void Start()
    {
        // Without a target yet, the ideal position is the offset measured from the world origin.
        idealPosition = positionOffset;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the piece positions read here already include this
    /// frame's moves.
    /// </summary>
    void LateUpdate()
    {
        if(gc.gameState == GameState.Menu)
        {
            // Each branch starts a tween only when none is running on this object, so a target is
            // taken again only after the previous tween ends.
            if (!LeanTween.isTweening(gameObject))
            {
                LeanTween.move(gameObject, menuView.position, 0.95f).setEase(LeanTweenType.easeInOutSine);

                LeanTween.rotate(gameObject, menuView.rotation.eulerAngles, 0.95f).setEase(LeanTweenType.easeInOutSine);
            }
        }
        else if (gc.selectedModelPiece != null)
        {
            if (gc.defendingModelPiece != null)
            {
                Vector3 vectorBetweenModels_1to2 = gc.selectedModelPiece.transform.position - gc.defendingModelPiece.transform.position;
                // Half the vector from defender to attacker gives their midpoint; for example,
                // selected (4,0,0) and defending (0,0,2) give (4,0,-2), half is (2,0,-1), and the
                // midpoint is (2,0,1) before the offset.
                Vector3 moveToPosition = gc.defendingModelPiece.transform.position + (vectorBetweenModels_1to2 / 2) + positionOffset;

                if (!LeanTween.isTweening(gameObject))
                {
                    LeanTween.move(gameObject, moveToPosition, 1f).setEase(LeanTweenType.easeInOutSine);
                }
            }
            else if(gc.disableInteractions)
            {
                idealPosition = gc.selectedModelPiece.transform.position + positionOffset;

                if (!LeanTween.isTweening(gameObject))
                {
                    LeanTween.move(gameObject, idealPosition, .95f).setEase(LeanTweenType.easeInOutSine);
                    LeanTween.rotate(gameObject, angleOffset, .95f).setEase(LeanTweenType.easeInOutSine);
                }
            }
            
        }
        else if(gc.disableInteractions)
        {
            idealPosition = gc.cameraFocus + positionOffset;

            if (!LeanTween.isTweening(gameObject))
            {
                LeanTween.move(gameObject, idealPosition, .95f).setEase(LeanTweenType.easeInOutSine);
                LeanTween.rotate(gameObject, angleOffset, .95f).setEase(LeanTweenType.easeInOutSine);
            }
        }


        // Free control needs all three: interactions on, pointer not over UI, and no tween moving
        // the camera.
        if (!gc.disableInteractions && !gc.IsPointerOverUIObject() && !LeanTween.isTweening(gameObject))
        {
            idealRotation = Quaternion.Euler(angleOffset);
            // Turns at most 60 degrees per second toward `angleOffset`, so a tilt left by a tween
            // eases back.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, idealRotation, 60f * Time.deltaTime);

            //pinch to zoom

            if (Input.touchCount > 1)
            {
                if (Input.touches[1].phase == TouchPhase.Began)
                {
                    // The distance at the moment the second finger lands is the baseline for
                    // zooming.
                    touchDistance = Vector2.Distance(Input.touches[1].position, Input.touches[0].position);
                }

                if(newTouchDist != Vector2.Distance(Input.touches[1].position, Input.touches[0].position))
                {
                    newTouchDist = Vector2.Distance(Input.touches[1].position, Input.touches[0].position);

                    // Delta is the relative change since the last frame; for example, 100 to 120
                    // pixels gives 0.2.
                    float delta = (newTouchDist - touchDistance) / touchDistance;

                    // Spreading the fingers gives a positive delta, which shrinks the size and
                    // zooms in; the result is clamped to between 2 and 5, so a size of 4 with
                    // delta 0.2 becomes 3.8.
                    GetComponent<Camera>().orthographicSize = Mathf.Max(Mathf.Min(GetComponent<Camera>().orthographicSize - delta, 5f), 2f);

                    // Resetting the baseline makes each frame's delta relative to the previous
                    // frame instead of to the start of the pinch.
                    touchDistance = Vector2.Distance(Input.touches[1].position, Input.touches[0].position);
               }

                // When one finger of a pinch lifts, the drag anchor is cleared, so the remaining
                // finger's ground point becomes the anchor and panning carries on without a jump.
                if(Input.touches[1].phase == TouchPhase.Ended)
                {
                    firstMousePos = Vector3.zero;
                }

                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    firstMousePos = Vector3.zero;
                }
            }
            else
            {
                // A press sets the anchor only if the ray hits a collider; otherwise the anchor
                // stays unset.
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider)
                        {
                            firstMousePos = hit.point;
                        }
                    }
                }

                if (Input.GetMouseButton(0))
                {
                    // If the press missed or the anchor was cleared, keep trying while the button
                    // is held.
                    if (firstMousePos == Vector3.zero)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider)
                            {
                                firstMousePos = hit.point;
                            }
                        }
                    }

                    // With no anchor yet, the current point is not taken, so the frame does not pan
                    // from a point left by an earlier drag.
                    if (!gc.disableInteractions && firstMousePos != Vector3.zero)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider)
                            {
                                lastMousePos = hit.point;
                            }
                        }
                    }
                    else
                    {
                        lastMousePos = firstMousePos;
                    }

                    // For example, anchor (3,0,5) and current point (2,0,7) give zPos -2 and xPos
                    // 1, so the camera moves back the amount the ground slid under the pointer.
                    float zPos = (firstMousePos.z - lastMousePos.z);
                    float xPos = (firstMousePos.x - lastMousePos.x);

                    // A pan is applied only while the resulting position stays within 20 units of
                    // the world origin; otherwise this frame's pan is dropped.
                    if (Vector3.Distance(transform.position + (Vector3.forward * zPos) + (Vector3.right * xPos), Vector3.zero) < 20f)
                    {
                        transform.position = transform.position + (Vector3.forward * zPos) + (Vector3.right * xPos);

                    }


                    // The ray is cast again after the move, so the anchor becomes the point now
                    // under the pointer and the next frame's delta starts fresh.
                    Ray rayLast = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitLast;
                    if (Physics.Raycast(rayLast, out hitLast))
                    {
                        if (hitLast.collider)
                        {
                            firstMousePos = hitLast.point;
                        }
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    firstMousePos = Vector3.zero;
                }
            }
        }
        else
        {
            // Clearing the anchor whenever input is skipped keeps the first drag after a tween or
            // UI touch from jumping.
            firstMousePos = Vector3.zero;
        }
        
    }
}
