/*
 * Makes a UI image act as a lockable button. Locking turns off its raycasts so it gets no pointer
 * events, and sets the animator's disableState. A press disables it the same way and fires
 * touchDown. Release re-enables it and fires touchUp, unless blockUnlocked is set; then it stays
 * disabled for that release and the flag is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems; 


public class gameButton : MonoBehaviour 
                 ,IPointerDownHandler,IPointerUpHandler
                 {
   public enum enumState {locked,unlocked};
   [HideInInspector]
   public string state;
   public enumState defaultState;
   public UnityEvent touchDown,touchUp;
   public bool blockUnlocked;
   private Animator thisAnimator;
   private Image thisImage; 

   private void Awake()
   {
   	  thisAnimator=GetComponent<Animator>();
   	  thisImage=GetComponent<Image>();
   }

   private void OnEnable()
   {
   	 if(defaultState==enumState.locked)
   	 {
   	 	setState("locked");
   	 }else{
   	 	setState("unlocked");
   	 }	
   	 
   }

   /// <summary>
   /// Any string other than "locked" unlocks the button.
   /// </summary>
   public void setState(string localState)
   {
   	  if(localState=="locked")
   	  {
   	  	  thisImage.raycastTarget=false;
   	  	  state=localState;
   	  	  thisAnimator.SetBool("disableState",true);
   	  }else{
   	  	  thisImage.raycastTarget=true;
   	  	  state=localState;
   	  	  thisAnimator.SetBool("disableState",false);
   	  }	
   }

 public  void OnPointerDown(PointerEventData eventData)
  {
  	  thisImage.raycastTarget=false;
  	  thisAnimator.SetBool("disableState",true);
  	  touchDown.Invoke();
  }

  public  void OnPointerUp(PointerEventData eventData)
  {	
  	  if(!blockUnlocked)
  	  {
  	  	thisImage.raycastTarget=true;
  	    thisAnimator.SetBool("disableState",false);
  	  }else{
  	  	blockUnlocked=false;
  	  }	
  	  touchUp.Invoke();
  }
}
