/*
 * Turns drags on a UI image into a movement vector and moves a stick image to follow the finger.
 * Positions are measured from the screen centre. inputVector comes from each drag event, and the
 * stick shows the offset from where the drag began, capped at offset. Ending the drag or disabling
 * the object recentres the stick and sets the vector to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; 

public class joustick : MonoBehaviour 
                      ,IBeginDragHandler,IDragHandler,IEndDragHandler {

 public float offset;
 public Vector2 inputVector;
 public bool onDragJoustick;
 
 private Image stickImage;
 private Vector2 prevInputVector;
 private Vector2 startInputPosition;

 private Animator thisAnimator;

 public bool updateStartPosition;

    private void Awake()                      
    {
      // Expects the stick image to be the first child of this object's second child.
      stickImage=(transform.GetChild(1).transform.GetChild(0)).GetComponent<Image>();
      GetComponent<Image>().raycastTarget=true;

      thisAnimator=GetComponent<Animator>();
    }

    private void OnEnable()
    {
      GetComponent<Image>().raycastTarget=true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        prevInputVector = new Vector2(eventData.position.x - Screen.width / 2f, eventData.position.y - Screen.height / 2f);

        startInputPosition = prevInputVector;

        thisAnimator.SetBool("onDrag",true);


        onDragJoustick=true;

        // Raycasts stay off during the drag, and OnEndDrag turns them back on.
        GetComponent<Image>().raycastTarget=false;
    }

    public void OnDrag(PointerEventData eventData)
    {

      var inputPosition = new Vector2(eventData.position.x - Screen.width / 2f, eventData.position.y - Screen.height / 2f);

      inputVector = Vector3.Normalize(inputPosition - prevInputVector);

       var stickOffset = Vector3.Normalize(inputPosition - startInputPosition);

          float moveDistance=Vector3.Magnitude(inputPosition-prevInputVector);

          float dragDistance=Vector3.Magnitude(inputPosition-startInputPosition);


      // Without updateStartPosition this gives the raw movement since the last drag event. With
      // it, inputVector stays a unit vector pointing away from the drag start, because
      // prevInputVector is never advanced.
      if(!updateStartPosition)
        inputVector*=moveDistance;

     // Clamps the stick to a radius of offset; for example, with offset 50, an 80-unit drag leaves
     // the stick 50 out in the same direction.
     if(dragDistance<=offset)
      stickOffset*=dragDistance;
     else
      stickOffset*=offset;
      

     
      stickImage.rectTransform.anchoredPosition = new Vector3(stickOffset.x,stickOffset.y,0);    


      if(!updateStartPosition)    
       prevInputVector = inputPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        stickImage.rectTransform.anchoredPosition = Vector2.zero;
        thisAnimator.SetBool("onDrag",false);
        onDragJoustick=false;
        
      
        inputVector = Vector2.zero;


        GetComponent<Image>().raycastTarget=true;
    }

    private void OnDisable()
  {
        stickImage.rectTransform.anchoredPosition = Vector2.zero;
        thisAnimator.SetBool("onDrag",false);
        onDragJoustick=false;
        inputVector = Vector2.zero;
  }
}
