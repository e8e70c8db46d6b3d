/*
 * Runs the garage screen: Start raises a level-loaded event, shows the player's current car, and
 * builds one UI button per car prefab and one per colour column in the colour settings. A car
 * button swaps the displayed car and rewires the shared Buy Car button for that car. A colour
 * button previews the colour on the displayed car and fills the colour price panel.
 * VisibleInstanceCar is the one car instance that every handler reads, so Start creates it before
 * any button can be clicked. The open and close methods toggle panel animators, and ClosePanel
 * rebuilds the saved current car to drop any unsaved preview.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CarSelector : ServicesProviderCommon
{
    public Image ColorInfoImage;
    public RectTransform UiCarsRoot;
    public RectTransform UiColorRoot;
    public GameObject UiCarItemPrefab;
    public GameObject UiColorItemPrefab;
    public GameObject VisibleInstanceCar { get; private set; }
    public Transform RotatorRoot;
    public Animator ColourInfoAnimator;
    public Button ButtonBuyColor;
    public Text LabelColorName;
    public Text LabelBuyColorPrice;
    public CarInfoPanel carInfoPanel;
    public Animator CarInfoAnimator;
    public Button ButtonBuyCar;
    public Animator ColourPanelAnimator;
    public Animator PanelEscButton;
    public Animator GaragePanel;
    public Animator CarPanel;
    public GameObject ComingSoonWindow;

    /// <summary>
    /// Kept so OnApplicationQuit can detach the click listeners that Start added.
    /// </summary>
    private List<UIItem> _carsUIItems = new List<UIItem>();
    private List<UIItem> _colorsUIItems = new List<UIItem>();

    // Use this for initialization
    void Start()
    {
        Helper.NullCheck(ColorInfoImage);

        // Sets normal time flow on entering the garage, whatever the previous scene left it at.
        Time.timeScale = 1;
        EventSystemCommon.Init();
        EventSystemCommon.AddEvent(new LevelLoadedEvent { Level = LevelType.Garage });

        Helper.NullCheck(carInfoPanel);

        // Must run before the colour buttons exist, because their handlers read
        // VisibleInstanceCar's CarInfo.
        ReplaceVisibleCar(CommonDataLoader.PlayerData.CurrentCar);
        carInfoPanel.ShowCarParameters(CommonDataLoader.PlayerData.CurrentCar);

        _carsUIItems.Clear();
        foreach (KeyValuePair<string, GameObject> prefabCarPair in CommonDataLoader.CarsPrefabs)
        {
            GameObject uiItemObj = Instantiate(UiCarItemPrefab);
            UIItem uiItem = uiItemObj.GetComponent<UIItem>();
            RectTransform rectTransformUiItem = uiItem.transform as RectTransform;
            rectTransformUiItem.SetParent(UiCarsRoot, false);

            GameObject prefab = prefabCarPair.Value;
            string carName = prefabCarPair.Key;
            uiItem.Text.text = carName;
            uiItem.Image.sprite = prefab.GetComponent<CarInfo>().UiSprite;
            // Each card shows the colour currently saved for its car.
            uiItem.ColorKey = CommonDataLoader.PlayerData.GetCarColorKey(carName);

            uiItem.Button.onClick.AddListener(() =>
            {
                // carName is a per-iteration local, so each lambda keeps its own car rather than
                // the last one in the loop.
                ReplaceVisibleCar(carName);
                carInfoPanel.ShowCarParameters(carName);
                // The Buy Car button is shared, so earlier listeners are cleared and it only ever
                // acts for the most recently selected car.
                ButtonBuyCar.onClick.RemoveAllListeners();
                // if player doesn't have this car
                if (!IsCarBought(carName))
                {
                    // add event to button Buy car
                    ButtonBuyCar.onClick.AddListener(() =>
                    {
                        // check if player have enough coins to buy car
                        int price = GetCarPrice(carName);
                        // Equal coins are enough: with 500 coins and a price of 500, the purchase
                        // succeeds and leaves 0.
                        if (CommonDataLoader.PlayerData.Coins >= price)
                        {
                            CommonDataLoader.PlayerData.IncrementCoins(-price);
                            // add default factory color to car's collection
                            string defaultColor = SettingsHolder.GetFirstKey("colors");
                            // A newly bought car owns only the default colour, so colour checks
                            // for that car succeed only for that key.
                            CommonDataLoader.PlayerData.BoughtCars.Add(carName, new List<string> { defaultColor });
                            // make it current
                            CommonDataLoader.PlayerData.CurrentCar = carName;
                            CommonDataLoader.SavePlayerPrefs();

                            // The event is queued and handlers get it on a later frame, after the
                            // save above.
                            EventSystemCommon.AddEvent(new BoughtСarEvent { Name = carName });
                        }
                        else
                        {
                            EventSystemCommon.AddEvent(new NoEnoughCoinsEvent { });
                        }
                    });
                }
                else
                {
                    // make it current
                    CommonDataLoader.PlayerData.CurrentCar = carName;
                    CommonDataLoader.SavePlayerPrefs();
                }
            });

            _carsUIItems.Add(uiItem);
        }

        _colorsUIItems.Clear();
        // Colour keys are the column names of the first colour row, minus its first column, which
        // holds the row's identifier.
        IEnumerable<string> colorKeys = SettingsHolder.Settings["colors"].First().Value.Keys.Skip(1);
        foreach (string colorKey in colorKeys)
        {
            Dictionary<string, Dictionary<string, object>> colorsSettings = SettingsHolder.Settings["colors"];
            string name = colorsSettings["name"][colorKey].ToString();
            // The setting is a boxed float, so it is unboxed to float before truncating, because
            // unboxing straight to int would throw; for example, 99.9 becomes 99.
            int cost = (int)(float)colorsSettings["cost"][colorKey];
            GameObject uiItemObj = Instantiate(UiColorItemPrefab);
            UIItem uiItem = uiItemObj.GetComponent<UIItem>();
            RectTransform rectTransformUiItem = uiItem.transform as RectTransform;
            rectTransformUiItem.SetParent(UiColorRoot, false);
            uiItem.Init(colorKey);

            uiItem.Button.onClick.AddListener(() =>
            {
                // The Buy Color button is shared, so listeners from earlier selections are dropped
                // here.
                ButtonBuyColor.onClick.RemoveAllListeners();
                // hide the colour info panel if the colour is already bought
                bool isColorBought = IsCarBought(VisibleInstanceCar.GetComponent<CarInfo>().Name) && 
                                        CommonDataLoader.PlayerData.BoughtCars[VisibleInstanceCar.GetComponent<CarInfo>().Name].Contains(uiItem.ColorKey);
                // Owned colours hide the price panel; unowned ones show it.
                ColourInfoAnimator.SetBool("isHidden", isColorBought);

                // The colour is applied as a preview even when it is not owned, and only owned
                // colours are saved below.
                SetColorToVisibleCar(uiItem.ColorKey);

                LabelBuyColorPrice.text = cost.ToString();
                LabelColorName.text = name.ToUpper();
                ColorInfoImage.color = Helper.GetColorByColorKey(SettingsHolder, colorKey);
                // Passes the selected item to the buy button component.
                ButtonBuyColor.GetComponent<BuyColorButton>().SetUiItem(uiItem);

                // if color bought then set it and save it
                if (isColorBought)
                {
                    // Saved against the displayed car, which may differ from CurrentCar.
                    CommonDataLoader.PlayerData.SetCarColorKey(VisibleInstanceCar.GetComponent<CarInfo>().Name, uiItem.ColorKey);
                    CommonDataLoader.SavePlayerPrefs();
                }
            });
            _colorsUIItems.Add(uiItem);
        }
    }

    /// <summary>
    /// Delete current instance of car and make new object from its prefab
    /// </summary>
    /// <param name="carName"></param>
    public void ReplaceVisibleCar(string carName)
    {
        // Null only on the first call from Start.
        if (VisibleInstanceCar != null)
        {
            // The body's material is this car's own instance, made below.
            Destroy(VisibleInstanceCar.GetComponent<CarDeclinationPhysics>().CarBody.GetComponent<MeshRenderer>().sharedMaterial);
            Destroy(VisibleInstanceCar.gameObject);
        }

        Shader standardShader = Shader.Find("Standard");
        VisibleInstanceCar = Instantiate(CommonDataLoader.CarsPrefabs[carName]);

        
        // Reading material rather than sharedMaterial gives this car its own copy, so the shader
        // and gloss changes leave the prefab's material untouched.
        Material bodyMaterial = VisibleInstanceCar.GetComponent<CarDeclinationPhysics>().CarBody.GetComponent<MeshRenderer>().material;
        bodyMaterial.shader = standardShader;
        bodyMaterial.SetFloat("_Glossiness", 0.92f);

        // Each shown car starts in its saved colour, which replaces any preview.
        SetColorToVisibleCar(CommonDataLoader.PlayerData.CarColors[carName]);
        // Handlers receive the event on a later frame.
        EventSystemCommon.AddEvent(new CarLoadedEvent { Name = carName, Prefab = CommonDataLoader.CarsPrefabs[carName] });
    }

    public void SetColorToVisibleCar(string colorKey)
    {
        VisibleInstanceCar.GetComponent<CarInfo>().SetColor(colorKey, 1.0f);
    }

    private void OnApplicationQuit()
    {
        // Saves player data one last time before quitting.
        CommonDataLoader.SavePlayerPrefs();

        _carsUIItems.ForEach(item =>
        {
            item.Button.onClick.RemoveAllListeners();
        });

        _colorsUIItems.ForEach(item =>
        {
            item.Button.onClick.RemoveAllListeners();
        });
    }

    public void OpenColourPanel()
    {
        // The animators are enabled before their parameters are set, so the show and hide
        // transitions play.
        ColourPanelAnimator.enabled = true;
        ColourInfoAnimator.enabled = true;
        PanelEscButton.enabled = true;
        GaragePanel.enabled = true;

        this.ColourPanelAnimator.SetBool("isHidden", false);
        ColourInfoAnimator.SetBool("isHidden", true);
        this.PanelEscButton.SetBool("isHidden", false);
        this.GaragePanel.SetBool("isHidden", true);
    }

    public void ClosePanel()
    {
        // Hides every sub-panel and shows the main garage panel again.
        this.ColourPanelAnimator.SetBool("isHidden", true);
        ColourInfoAnimator.SetBool("isHidden", true);
        this.CarPanel.SetBool("isHidden", true);
        CarInfoAnimator.SetBool("isHidden", true);
        this.PanelEscButton.SetBool("isHidden", true);
        this.GaragePanel.SetBool("isHidden", false);

        var colorKey = CommonDataLoader.PlayerData.CarColors[VisibleInstanceCar.GetComponent<CarInfo>().Name];
        SetColorToVisibleCar(colorKey); 
        // Previewing may have left an unowned car or colour on display, so the saved current car
        // is rebuilt with its saved colour.
        ReplaceVisibleCar(CommonDataLoader.PlayerData.CurrentCar);
    }

    /// <summary>
    /// Open info Car panel
    /// </summary>
    public void OpenCarPanel()
    {
        // Enables the car, info, back button and garage animators before setting their parameters,
        // as in OpenColourPanel.
        CarPanel.enabled = true;
        CarInfoAnimator.enabled = true;
        PanelEscButton.enabled = true;
        GaragePanel.enabled = true;

        this.CarPanel.SetBool("isHidden", false);
        this.CarInfoAnimator.SetBool("isHidden", false);
        this.PanelEscButton.SetBool("isHidden", false);
        this.GaragePanel.SetBool("isHidden", true);
    }

    //Open or close Coming soon window
    public void ActivComingSoonWindow()
    {
        // Each call flips the window between visible and hidden.
        ComingSoonWindow.SetActive(!ComingSoonWindow.activeSelf);
    }

    public bool IsCarBought(string carName)
    {
        // Owning a car means having an entry in BoughtCars, whatever its colour list holds.
        return CommonDataLoader.PlayerData.BoughtCars.ContainsKey(carName);
    }

    private int GetCarPrice(string carName)
    {
        // Reads the cars table's cost row at the car's column, unboxing the float before
        // truncating to int.
        return (int)(float)SettingsHolder.Settings["cars"]["cost"][carName];
    }
}
