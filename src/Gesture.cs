/*
 * Scales the attached object with a two-finger pinch. Update keeps the previous positions of both
 * touches, and each frame the change in distance between them, divided by 100, is added to all
 * three scale axes.
 */
using UnityEngine;

public class Gesture : MonoBehaviour
{
    Touch oldTouch1;  //上次触摸点1(手指1)  
    Touch oldTouch2;  //上次触摸点2(手指2)  
    Vector3 currentPostion;
    bool isSingleRunning = false;
    float totalLoactionY = 0f;
    float totalLoactionX = 0f;
    void Start()
    {
        Debug.LogError("22222222222222");
    }
    // Update is called once per frame
    void Update()
    {
        Debug.LogError("3333333333333");
        if (Input.touchCount <= 0)
        {
            return;
        }
        //缩放
        if (Input.touchCount == 2)//双指
        {
            //第二个手指触碰手机（记录此时两个手指的触碰位置）  
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);
            //第2点刚开始接触屏幕, 只记录，不做处理  
            if (newTouch2.phase == TouchPhase.Began)
            {
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }
            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型  
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

            //两个距离之差，为正表示放大手势， 为负表示缩小手势  
            float offset = (newDistance - oldDistance) / 100;

            //放大因子， 一个像素按 0.01倍来算(100可调整)  
            Vector3 temp = transform.localScale;
            Vector3 target;
            target = new Vector3(temp.x + offset, temp.y + offset, temp.z + offset);
            // The new scale is applied only if every axis stays at least 1, so pinching in stops
            // at 1; example: a distance going from 200 to 250 pixels gives an offset of 0.5,
            // taking scale 1 to 1.5.
            if (target.x >= 1 && target.y >= 1 && target.z >= 1)
            {
                transform.localScale = target;
            }

            //记住最新的触摸点，下次使用  
            oldTouch1 = newTouch1;
            // The touches are stored even when the scale was rejected, so the next frame measures
            // only its own movement.
            oldTouch2 = newTouch2;
        }
    }
}
