/*
 * Runs the pause and results panel. On enable it fills in the score texts, and if onPause was set
 * it switches the animator into the pause state. checkScore either plays the new-best-score
 * animation or starts the coin tally, and setCoinAnim starts the tally directly. Update then
 * counts the coins up in steps, moves the coin icon to fit the number, and unlocks home and
 * restart when the total is reached. pauseOff locks the buttons and leaves the pause state;
 * pauseOffEndAnim resets the animator and tells the levelManager to resume. restartLevel and home
 * fade an overlay in through Update, then reload the current scene or load the menu.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class endPage : MonoBehaviour
{	
	public Text bestScoreNameTxt;
	public Text bestScoreTxt;
	public Text localScoreTxt;
	public Text coinCountTxt;

	public RectTransform coinCountImgTransform;

	public GameObject playButton;
	public GameObject restartButton;
	public GameObject homeButton;

	public Image slowTransitionImage;
	/// <summary>
	/// Selects the fade-out that Update runs: 1 reloads the current scene, 2 loads the menu, and
	/// any other value does nothing.
	/// </summary>
	public byte eventIndex;

	private Animator thisAnimator;

	private bool setCoinsAnimation;

	/// <summary>
	/// Must be set before the panel is activated, because OnEnable reads them to fill in the texts
	/// and size the coin step.
	/// </summary>
	[HideInInspector]
	public int localScore,localCoinCount;
	public int levelBestScore;

	private float timerCoinCount;
	/// <summary>
	/// Running value shown during the tally; each step adds incrementCoinFactor to it.
	/// </summary>
	private int vremCoin;
	/// <summary>
	/// Fraction of the coin total added per tally step.
	/// </summary>
	public float speedCoinAnimation;

	private int incrementCoinFactor;

	public Text resultTxt;

	[HideInInspector]
	public bool onPause;

	private levelManager levelManagerScript;

	private void Start()
	{	
		thisAnimator=GetComponent<Animator>();
		levelManagerScript=GameObject.Find("levelManager").GetComponent<levelManager>();
		
	}

	private void OnEnable()
	{
		localScoreTxt.text=localScore.ToString();
		bestScoreTxt.text=levelBestScore.ToString();

		// Sizing the step as a fraction of the total gives a similar number of steps for any
		// amount; for example, 250 coins at 0.05 gives 12 per step, about 21 steps.
		incrementCoinFactor=(int)(localCoinCount*speedCoinAnimation);

		// Truncation gives 0 for small totals or speeds, and a zero step would never reach the
		// total, so the step is at least 1.
		if(incrementCoinFactor<1)
		 incrementCoinFactor=1;	

		// On the first activation OnEnable runs before Start, so the animator is fetched here as
		// well.
		if(thisAnimator==null)		
		thisAnimator=GetComponent<Animator>();

		// onPause is used once and cleared at once, so the next enable shows the results layout
		// unless the flag is set again.
		if(onPause)
		{
			onPause=false;
			resultTxt.text="Pause";
			thisAnimator.SetBool("onPause",true);
		}	
	}

	/// <summary>
	/// Unlocks play as well, unlike the end of the coin tally, which unlocks only home and restart.
	/// </summary>
	public void unlockedButtonsWithPause()
	{
		homeButton.GetComponent<gameButton>().setState("unlocked");
		restartButton.GetComponent<gameButton>().setState("unlocked");
		playButton.GetComponent<gameButton>().setState("unlocked");
	}	

	public void pauseOff()
	{
		audioEffects.effectOn(audioEffects.panelChange,1f);

		// Locked buttons take no raycasts, so they cannot be pressed while the animator leaves the
		// pause state.
		homeButton.GetComponent<gameButton>().setState("locked");
		restartButton.GetComponent<gameButton>().setState("locked");
		playButton.GetComponent<gameButton>().setState("locked");

		thisAnimator.SetBool("onPause",false);
	}	

	public void pauseOffEndAnim()
	{	
		// Rebind returns the animator to its default state, and the title goes back to the results
		// text for the next showing.
		thisAnimator.Rebind();

		resultTxt.text="Your results";

		levelManagerScript.pauseOff();
	}	

	public void checkScore()
	{
		// Only a strictly higher score counts as a new best, and a tie goes straight to the tally;
		// on a new best the tally starts only when setCoinAnim is called.
		if(localScore>levelBestScore)
		{
			bestScoreNameTxt.text="New Best Score";
			bestScoreTxt.text=localScore.ToString();

			thisAnimator.SetBool("updateBestScore",true);
		}else{
			setCoinsAnimation=true;
		}	
	}

	public void setCoinAnim()
	{
		setCoinsAnimation=true;
	}

	private void Update()
	{	

		//coin animation
		if(setCoinsAnimation)
		{	
			// A step fires once at least 0.01 s of scaled time has built up; while timeScale is 0,
			// deltaTime is 0 and the tally stalls.
			if(timerCoinCount<0.01f)
			{	
				timerCoinCount+=Time.deltaTime;
			}else{
				timerCoinCount=0f;
				vremCoin+=incrementCoinFactor; 

				// When the next step would pass the total, the exact total is shown instead; for
				// example, 12 per step over 250 shows 240, then 250.
				if(vremCoin<=localCoinCount)
				{
					coinCountTxt.text=vremCoin.ToString();

					// Shifts the coin icon clear of the number's width; a 1-digit count or one
					// longer than 5 digits leaves the icon where it is.
					switch(coinCountTxt.text.Length)
					{
						case 2:coinCountImgTransform.anchoredPosition=new Vector2(45.1f,coinCountImgTransform.anchoredPosition.y);break;
						case 3:coinCountImgTransform.anchoredPosition=new Vector2(57.3f,coinCountImgTransform.anchoredPosition.y);break;
						case 4:coinCountImgTransform.anchoredPosition=new Vector2(71.7f,coinCountImgTransform.anchoredPosition.y);break;
						case 5:coinCountImgTransform.anchoredPosition=new Vector2(87.3f,coinCountImgTransform.anchoredPosition.y);break;
					}

								
				}
				else{
					audioEffects.effectOn(1,0.4f);

					coinCountTxt.text=localCoinCount.ToString();

					setCoinsAnimation=false;

					switch(coinCountTxt.text.Length)
					{
						case 2:coinCountImgTransform.anchoredPosition=new Vector2(45.1f,coinCountImgTransform.anchoredPosition.y);break;
						case 3:coinCountImgTransform.anchoredPosition=new Vector2(57.3f,coinCountImgTransform.anchoredPosition.y);break;
						case 4:coinCountImgTransform.anchoredPosition=new Vector2(71.7f,coinCountImgTransform.anchoredPosition.y);break;
						case 5:coinCountImgTransform.anchoredPosition=new Vector2(87.3f,coinCountImgTransform.anchoredPosition.y);break;
					}

					homeButton.GetComponent<gameButton>().setState("unlocked");
					restartButton.GetComponent<gameButton>().setState("unlocked");
				}	
			}
		}

		// Runs every frame, separately from the coin tally.
		switch(eventIndex)
		{
			case 1:
				// Alpha rises by 3 per second, so the fade takes about a third of a second, and
				// the load waits until the image is opaque.
				if(slowTransitionImage.color.a<0.999f)
				{
					slowTransitionImage.color=new Color(slowTransitionImage.color.r,
					slowTransitionImage.color.g,slowTransitionImage.color.b,
					slowTransitionImage.color.a+3f*Time.deltaTime);
				}else{
					slowTransitionImage.color=new Color(slowTransitionImage.color.r,
					slowTransitionImage.color.g,slowTransitionImage.color.b,1f);
					SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				}	
			break;

			case 2:
				if(slowTransitionImage.color.a<0.999f)
				{
					slowTransitionImage.color=new Color(slowTransitionImage.color.r,
					slowTransitionImage.color.g,slowTransitionImage.color.b,
					slowTransitionImage.color.a+3f*Time.deltaTime);
				}else{
					slowTransitionImage.color=new Color(slowTransitionImage.color.r,
					slowTransitionImage.color.g,slowTransitionImage.color.b,1f);
					SceneManager.LoadScene("menu");
				}
			break;
		}
			
			
	}	

	public void restartLevel()
	{
		audioEffects.effectOn(audioEffects.panelChange,1f);

		// Alpha is reset to 0 before the image is shown, so the fade always starts from
		// transparent.
		slowTransitionImage.color=new Color(slowTransitionImage.color.r,
		slowTransitionImage.color.g,slowTransitionImage.color.b,
		0f);

		slowTransitionImage.gameObject.SetActive(true);

		eventIndex=1;
	}

	public void home()
	{
		audioEffects.effectOn(audioEffects.panelChange,1f);

		slowTransitionImage.color=new Color(slowTransitionImage.color.r,
		slowTransitionImage.color.g,slowTransitionImage.color.b,
		0f);

		slowTransitionImage.gameObject.SetActive(true);

		eventIndex=2;
	}
}
