/*
 * Shows a short trick or fall notice, then hides itself. setInfo fills in three texts and restores
 * the original colours. setFallInfo greys the points group, hides the middle group, swaps the icon
 * and raises the points group by 50; OnEnable undoes these layout changes. Update waits
 * disableTime seconds, fires disableOn, and deactivates the object once the animator's base layer
 * is out of its transition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class flipInfoNotificationPanel : MonoBehaviour
{	
	
	private Animator currentAnimator;

	public float disableTime;
	private float timerToDisable;
	private bool disabled;
	/// <summary>
	/// Index 0 is the first child's text; 1 and 2 are texts inside the second and third children.
	/// </summary>
	private Text[] notificFlipTexts = new Text[3];

	/// <summary>
	/// Original colours of the points text and icon, kept so that setInfo can undo the greying from
	/// setFallInfo.
	/// </summary>
	private Color[] basicColors=new Color[2];
	private Vector3 basicPositionGetPoints;

	public Sprite[] decriptSprite=new Sprite[2];

    	private void Awake()
    	{
    	    currentAnimator=GetComponent<Animator>();  

    		notificFlipTexts[0]=transform.GetChild(0).GetComponent<Text>();
    		notificFlipTexts[1]=transform.GetChild(1).transform.GetChild(0).GetComponent<Text>();
    		notificFlipTexts[2]=transform.GetChild(2).transform.GetChild(0).GetComponent<Text>();


    		basicColors[0]=notificFlipTexts[2].color;
    		basicColors[1]=transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color;

    		basicPositionGetPoints=transform.GetChild(2).transform.localPosition;
    	}


    	private void OnEnable()
    	{
    		timerToDisable=0f;

    		// Shows again the middle group that setFallInfo hides.
    		notificFlipTexts[1].gameObject.transform.parent.gameObject.SetActive(true);
    		
    		transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().sprite=decriptSprite[0];
    		transform.GetChild(2).transform.localPosition=basicPositionGetPoints;
    		disabled=false;

    		currentAnimator.ResetTrigger("disableOn");
    	}

    	public void setInfo(string flipCount,string height,string pointCount)
    	{
    	    
    		// Only the colour channels are restored; the current alpha is kept.
    		notificFlipTexts[2].color=new Color(basicColors[0].r,basicColors[0].g,basicColors[0].b,notificFlipTexts[2].color.a);
    		transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color=
    		new Color(basicColors[1].r,basicColors[1].g,basicColors[1].b,transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color.a);

    		notificFlipTexts[0].text=flipCount;
    		notificFlipTexts[1].text=height;
    		notificFlipTexts[2].text=pointCount;
    	}

    	public void setFallInfo(string delTimerSeconds)
    	{
    		
    		notificFlipTexts[2].color=new Color(0.7f,0.7f,0.7f,notificFlipTexts[2].color.a);
    		transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color=
    		new Color(0.9f,0.9f,0.9f,transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color.a);

    	    transform.GetChild(2).transform.localPosition=new Vector3(basicPositionGetPoints.x,basicPositionGetPoints.y+50f,basicPositionGetPoints.z);
    		
    		notificFlipTexts[0].text="Fall";

    		notificFlipTexts[1].gameObject.transform.parent.gameObject.SetActive(false);


    		transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().sprite=decriptSprite[1];

    		notificFlipTexts[2].text=delTimerSeconds;
    	}

    	private void Update()
    	{
    		if(!disabled)
    		{	
    			// Counts scaled time, so the countdown stops while timeScale is 0.
    			if(timerToDisable<disableTime)
    			{
    			 timerToDisable+=Time.deltaTime;	
    			}else{
    				currentAnimator.SetTrigger("disableOn");
    				disabled=true;
    			}
    			
    		}else{
    			// The trigger is reset before deactivating, so it is not still set on the next
    			// enable.
    			if(!currentAnimator.IsInTransition(0))
    			{
    				currentAnimator.ResetTrigger("disableOn");
    				gameObject.SetActive(false);
    			}
    		}
    	}
}
