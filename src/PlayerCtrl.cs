/*
 * Turns a press-and-drag on this UI element into movement. The press point is stored in world
 * space, and while the press is held, each frame the drag from that point sets the target's
 * heading and a velocity of 3 in the XZ plane.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Camera TargetCamera;
    public Rigidbody Target;
    public Transform Role;

    private bool touching;
    private Vector3 TouchPos;
    private float Speed = 3f;

    private void OnDisable()
    {
        touching = false;
    }
    void Update()
    {
        if (touching && GameCtrl.isStart)
        {
            Vector3 v = TargetCamera.ScreenToWorldPoint(Input.mousePosition) - TouchPos;
            // Drags of up to 0.2 world units stop the character. The first longer drag fades out
            // the teaching overlay if it is fully shown.
            if(v.magnitude > .2)
            {
                if(GameScene.instance.TeachCG.alpha == 1)
                {
                    GameScene.instance.FadeOutTeach();
                }
                v = v.normalized;

                // Screen-plane Y becomes world Z, and the unsigned angle from forward takes its
                // sign from X.
                Role.SetEulerAnglesY(Vector3.Angle(new Vector3(v.x, 0, v.y), Vector3.forward) * (v.x < 0 ? -1 : 1));
                Target.velocity = new Vector3(v.x, 0, v.y) * Speed;
            }else {
                Target.velocity = Vector3.zero;
            }
            
        }
        else
        {
            Target.velocity = Vector3.zero;
        }
    }

    // 接口：指针按下时的回调逻辑
    public void OnPointerDown(PointerEventData eventData)
    {
        TouchPos = TargetCamera.ScreenToWorldPoint(Input.mousePosition);
        touching = true;
    }

    // 接口：指针松开时的回调逻辑
    public void OnPointerUp(PointerEventData eventData)
    {
        touching = false;
        Target.velocity = Vector3.zero;
    }



}
