/*
 * Turns the shop character about its vertical axis by the horizontal drag movement of each event
 * times speed, so dragging right lowers its yaw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; 

public class heroRotaterInShop : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler
{	
	public Transform heroTransform;
	public float speed;

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

   
    public void OnDrag(PointerEventData eventData)
    {
    	heroTransform.eulerAngles=new Vector3(heroTransform.eulerAngles.x,
    	heroTransform.eulerAngles.y-eventData.delta.x*speed,heroTransform.eulerAngles.z);

    }

   
    public void OnEndDrag(PointerEventData eventData)
    {
       
    }
}
