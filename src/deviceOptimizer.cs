/*
 * At startup, classifies the screen by its height-to-width ratio into the static deviceType. If
 * the hero shop is assigned, it then moves and resizes the hero shop, background, stats,
 * achievements, menu buttons, leaderboard and settings to fixed values for that type. Because this
 * runs in Awake, the layout is set before any Start runs, and other code can read deviceType
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class deviceOptimizer : MonoBehaviour {
    /// <summary>
    /// The buttons are stacked top to bottom in index order, so every entry from 0 to Length-1 must
    /// be assigned for the wide-screen cases.
    /// </summary>
    public RectTransform[] menuSwapButtons = new RectTransform[7];
    public Text authenticticateSocialText;
    public Text socialButtonText;
    public Sprite googlePlayIcon;
    public Image socialStatsButtonImg;
    /// <summary>
    /// Because it is static, it outlives this component and is shared. Awake only ever sets it and
    /// never resets it to 0, so when no band matches it keeps its prior value, which is 0 at first.
    /// </summary>
    public static int deviceType; //0 for desktop/standard; 1 for 4:3; 2 for 21:9; 3 for 18:9; 4 for 18.5/9
    public Transform heroShopTransform;
    public Transform backgroundImage;
    public RectTransform statsPivot;
    public RectTransform achievementScrollView;
    public RectTransform leaderboardPanel;
    public RectTransform settingsScrollRect;




    void Awake()
    {
        // The ratio is height over width, so landscape screens give values below 1. For example,
        // 1000 wide by 750 high gives 0.75 and type 1, and 1000 by 460 gives 0.46 and type 2. 1600
        // by 1000 gives 0.625 and type 3, and 1000 by 660 gives 0.66 and type 4. 1920 by 1080
        // gives 0.5625, which falls in no band. The bands do not overlap, so at most one
        // assignment runs.
        float width = Screen.width;
        float height = Screen.height;

        if (height / width < 0.8f && height / width > 0.7f) //4:3
            deviceType = DeviceTypeEnum.Tablet;

        if (height / width < 0.48f && height / width > 0.44f) //21:9
            deviceType = 2;

        if (height / width < 0.63f && height / width > 0.62f) //18:9
            deviceType = 3;

        if (height / width < 0.67f && height / width > 0.65f) //18.5:9
            deviceType = 4;


        // Only the hero shop is checked for null. The other fields used by the chosen case must
        // also be assigned, or the first missing one throws and the rest of the case does not run.
        if (heroShopTransform != null)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.Tablet://4:3
                    // Unlike the other cases, 4:3 leaves the background and stats pivot where
                    // they are and keeps the button font sizes.
                    heroShopTransform.position = new Vector3(-864.12f, -36.4f, 9.74f);

                    achievementScrollView.anchoredPosition = new Vector2(-8, -716.38f);
                    achievementScrollView.sizeDelta = new Vector2(1544.2f, 1400.8f);

                    // Button 0 is placed and sized first because the loop copies its size and x
                    // and stacks the others from it.
                    menuSwapButtons[0].anchoredPosition = new Vector2(36.39673f, -313.1f);
                    menuSwapButtons[0].sizeDelta = new Vector2(231.49f, 191);


                    // Each button sits one button height below the previous one: with height 191,
                    // button 1 goes to -504.1 and button 2 to -695.1.
                    for (byte i = 1; i < menuSwapButtons.Length; i++)
                    {
                        menuSwapButtons[i].sizeDelta = menuSwapButtons[0].sizeDelta;
                        menuSwapButtons[i].anchoredPosition = new Vector2(menuSwapButtons[0].anchoredPosition.x, menuSwapButtons[i-1].anchoredPosition.y - menuSwapButtons[0].sizeDelta.y);
                    }



                    // Children are addressed by hierarchy index, so the leaderboard panel needs at
                    // least three children in this order, with child 1 being the one that is
                    // resized.
                    leaderboardPanel.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25007f, 563.6029f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 2.825176f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(1544.2f, 1168.1f);
                    leaderboardPanel.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25013f, -586.1499f);


                    settingsScrollRect.anchoredPosition = new Vector2(-8.000118f, -697.4189f);
                    settingsScrollRect.sizeDelta = new Vector2(1544.2f, 1151.1f);
                    break;
                case 2://21:9
                    // Position here is a world position, while the UI elements below use
                    // anchoredPosition relative to their anchors.
                    heroShopTransform.position = new Vector3(-864.3f, -36.4f, 8.46f);
                    backgroundImage.position = new Vector3(-863, -37.2f, 12.36f);


                    statsPivot.anchoredPosition = new Vector2(0, -41);

                    achievementScrollView.anchoredPosition = new Vector2(-8, -438.4023f);
                    achievementScrollView.sizeDelta = new Vector2(1544.2f, 854.2f);


                    menuSwapButtons[0].anchoredPosition = new Vector2(36.39673f, -273.33f);
                    menuSwapButtons[0].sizeDelta = new Vector2(231.49f, 112);

                    

                   
                    // With height 112, button 1 goes to -385.33 and button 2 to -497.33.
                    for (byte i = 1; i < menuSwapButtons.Length; i++)
                    {
                        menuSwapButtons[i].sizeDelta = menuSwapButtons[0].sizeDelta;
                        menuSwapButtons[i].anchoredPosition = new Vector2(menuSwapButtons[0].anchoredPosition.x, menuSwapButtons[i-1].anchoredPosition.y - menuSwapButtons[0].sizeDelta.y);
                        // The second child of each button must hold a Text, and button 0's font
                        // size is left alone because the loop starts at 1.
                        menuSwapButtons[i].GetChild(1).GetComponent<Text>().fontSize = 25;
                    }
                

                    leaderboardPanel.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25007f, 352);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-8f, 0.54356f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(1544.2f, 703.1f);
                    leaderboardPanel.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25013f, -369.3181f);


                    settingsScrollRect.anchoredPosition = new Vector2(-8.000118f, -410.4f);
                    settingsScrollRect.sizeDelta = new Vector2(1544.2f, 703.2f);
                    

                    break;
                case 3://18:9
                    // 18:9 uses the same background and stats placement as 21:9 and differs only
                    // in heights and offsets.
                    heroShopTransform.position = new Vector3(-864.15f, -36.4f, 9.3f);
                    backgroundImage.position = new Vector3(-863, -37.2f, 12.36f);


                    statsPivot.anchoredPosition = new Vector2(0, -41);

                    achievementScrollView.anchoredPosition = new Vector2(-8, -590.5f);
                    achievementScrollView.sizeDelta = new Vector2(1544.2f, 1121.1f);

                    menuSwapButtons[0].anchoredPosition = new Vector2(36.39673f, -296.5183f);
                    menuSwapButtons[0].sizeDelta = new Vector2(231.49f, 157);


                   
                    // Height 157 puts button 1 at -453.5183.
                    for (byte i = 1; i < menuSwapButtons.Length; i++)
                    {
                        menuSwapButtons[i].sizeDelta = menuSwapButtons[0].sizeDelta;
                        menuSwapButtons[i].anchoredPosition = new Vector2(menuSwapButtons[0].anchoredPosition.x, menuSwapButtons[i-1].anchoredPosition.y - menuSwapButtons[0].sizeDelta.y);
                        menuSwapButtons[i].GetChild(1).GetComponent<Text>().fontSize = 25;
                    }

                    leaderboardPanel.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25007f, 485.1411f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-8f, 9.484734f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(1544.2f, 978.9f);
                    leaderboardPanel.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25013f, -520.6152f);


                    settingsScrollRect.anchoredPosition = new Vector2(-8.000118f, -570.7f);
                    settingsScrollRect.sizeDelta = new Vector2(1544.2f, 1059.5f);
                    break;
                case 4://18.5:9
                    // The hero shop and background positions are the same as for 18:9.
                    heroShopTransform.position = new Vector3(-864.15f, -36.4f, 9.3f);
                    backgroundImage.position = new Vector3(-863, -37.2f, 12.36f);


                    statsPivot.anchoredPosition = new Vector2(0, -41);

                    achievementScrollView.anchoredPosition = new Vector2(-8, -626.2f);
                    achievementScrollView.sizeDelta = new Vector2(1544.2f, 1200.4f);

                    menuSwapButtons[0].anchoredPosition = new Vector2(36.39673f, -302.3994f);
                    menuSwapButtons[0].sizeDelta = new Vector2(231.49f, 168);


                   

                    // Height 168 puts button 1 at -470.3994.
                    for (byte i = 1; i < menuSwapButtons.Length; i++)
                    {
                        menuSwapButtons[i].sizeDelta = menuSwapButtons[0].sizeDelta;
                        menuSwapButtons[i].anchoredPosition = new Vector2(menuSwapButtons[0].anchoredPosition.x, menuSwapButtons[i-1].anchoredPosition.y - menuSwapButtons[0].sizeDelta.y);
                        menuSwapButtons[i].GetChild(1).GetComponent<Text>().fontSize = 25;
                    }
                

                    leaderboardPanel.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25007f, 490.6564f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-8f, 15f);
                    leaderboardPanel.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(1544.2f, 978.9f);
                    leaderboardPanel.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-10.25013f, -515.0999f);


                    settingsScrollRect.anchoredPosition = new Vector2(-8.000118f, -619.8224f);
                    settingsScrollRect.sizeDelta = new Vector2(1544.2f, 1168.6f);

                    break;

                // Type 0, or any other value, leaves the scene layout as authored.
                default:
                    break;
            }
            
        }
    }

}
