/*
 * Drives an inventory and hero-card screen. Awake creates the player and restores the saved item
 * list into it. The screen shows potions in pages of nine slots and applies a picked potion to the
 * hero on the selected card. Cards are browsed by buttons or swipes. Handlers change a few shared
 * indices (currentCardIndex, currentSupportCard, currentBag, currentSelectedItem) and then call
 * SlideCardToTargetPos, drawInventoryIcon or RefreshTextmesh to redraw from them. Using a potion
 * removes it and writes the remaining item names to SaveManager as a JSON string array, the same
 * data Awake reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Holoville.HOTween;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Filled by GetInstance; nothing else in this class assigns it.
    /// </summary>
    public static GameControl _Instance;

    public static GameControl GetInstance
    { 
        get
        {
            // Only a read that finds it null fetches GUIManager's inventoryGUI; later reads reuse
            // the stored reference.
            if (_Instance == null)
            {
                _Instance = GUIManager.GetInstance.inventoryGUI;
            }

            return _Instance;
        }
    }

    public enum UpgradeType            //small state machine
    {
         hero,
         support
    }

    /// <summary>
    /// Picks the hero or support card set in SlideCardToTargetPos and enables support stepping in
    /// MoveCardToLeft/Right. Only this initialiser sets it within the class.
    /// </summary>
    private UpgradeType upgradeType = UpgradeType.hero;

    private bool _isTouchCard;
    /// <summary>
    /// Card sprites filled per redraw, so cardSprites needs at least this many entries. The hero
    /// branch also reads this many names from createHeroList.
    /// </summary>
    private int heroCardNumber = 3;
    /// <summary>
    /// Selected hero. It is used as a wrapping index into createHeroList and as the index into
    /// list_heroBeh for stats and potion effects.
    /// </summary>
    private int currentCardIndex = 0;
    /// <summary>
    /// Index into the keys of dict_unitNamePairID, in the dictionary's key order.
    /// </summary>
    private int currentSupportCard = 0;
    /// <summary>
    /// Anchor positions; SlideCardToTargetPos tweens the selected card to element 0 and the other
    /// two to 1 and 2.
    /// </summary>
    public Transform[] fixedCardTransforms = new Transform[3];
    /// <summary>
    /// Rebuilt from dict_unitNamePairID keys on each support redraw. SyncronizeSupportCardStat
    /// reads it, so that method has to run after the rebuild.
    /// </summary>
    private string[] supportCardNames;

    public tk2dSprite[] cardSprites;
    public tk2dSpriteCollectionData hero_cardCollection;
    public tk2dSpriteCollectionData support_cardCollection;

    public tk2dTextMesh exp_textmesh;
    public tk2dTextMesh gold_textmesh;
    public tk2dTextMesh soul_textmesh;
    public tk2dTextMesh requireExp_textmesh;

    public tk2dTextMesh lv_textmesh;
    public tk2dTextMesh HP_textmesh;
    public tk2dTextMesh maxHP_textmesh;
    public tk2dTextMesh attack_textmesh;
    public tk2dTextMesh atk_speed_textmesh;
    public tk2dTextMesh defense_textmesh;

    public tk2dTextMesh bag_textmesh;

    public Mz_GuiButtonBeh left_button;
    public Mz_GuiButtonBeh right_button;
    public Mz_GuiButtonBeh back_button;
    public Mz_GuiButtonBeh next_button;
    public Mz_GuiButtonBeh previous_button;
    public Mz_GuiButtonBeh use_button;
    /// <summary>
    /// Start wires elements 0 to 8, so the array needs at least nine buttons.
    /// </summary>
    public Mz_GuiButtonBeh[] i_slot_button;

    /// <summary>
    /// Icons for the visible slots, filled by drawInventoryIcon, which writes up to index 8.
    /// </summary>
    public tk2dSprite[] items;
    public GameObject mainCamera;
    public CameraControl mainCameraControl;
    public MessageControl messages;
    public GameObject player;
    public Character currentChar;

    /// <summary>
    /// Page number starting at 1. Each bag covers nine potions, so bag n starts at potion (n - 1) *
    /// 9.
    /// </summary>
    private int currentBag = 1;
    private int maxBag     = 4;
    /// <summary>
    /// -1 means nothing is selected. Otherwise it holds a slot 0 to 8 on the current bag, not an
    /// inventory index.
    /// </summary>
    private int currentSelectedItem = -1;

    public InventoryControl inventoryControl = new InventoryControl();

    /// <summary>
    /// Swipe start, latest drag point and end point in screen pixels; MoveCard compares only their
    /// x values.
    /// </summary>
    private Vector3 clickPos = Vector3.zero;
    private Vector3 currentPos = Vector3.zero;
    private Vector3 lastPos = Vector3.zero;

    private Touch touch;

    private void Awake()
    {
        // Item definitions load first because the restore below resolves saved names through
        // inventoryControl.FindItem.
        inventoryControl.LoadItems();
        messages = (MessageControl)GetComponent(typeof(MessageControl));
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        mainCameraControl = (CameraControl)mainCamera.GetComponent(typeof(CameraControl));        
        // The player has to exist before the restore loop, which adds items to currentChar.
        CreatePlayer(CharacterClasses.Warrior);

        //load item stored textM
        JsonReader itemDataReader = new JsonReader(SaveManager.GetInstance.itemDataDict);
        if (itemDataReader != null)
        {
            // Reads a JSON array of item names in the form Use_buttonclick_event writes. Each
            // entry is looked up and added in turn, so a name saved twice is added twice.
            string[] itemNamesIndict = itemDataReader.Deserialize<string[]>();

            if (itemNamesIndict != null)
            {
                for (int i = 0; i < itemNamesIndict.Length; i++)
                {
                    currentChar.AddItem(inventoryControl.FindItem(itemNamesIndict[i]), true);
                }
            }
        }
    }

    private void OnEnable()
    {
        // Each time the screen opens it starts at the first hero and support card, then lays out
        // cards and labels from those indices.
        currentCardIndex = 0;
        currentSupportCard = 0;
        SlideCardToTargetPos();
        RefreshTextmesh();

        // Slides the panel into view at (0, 0, -25) over half a second. Back_buttonclick_event
        // moves it to (0, 25, -25).
        HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0, 0, -25)).Ease(EaseType.EaseInSine));
    }

    private void CreatePlayer(CharacterClasses CharClass)
    {
        // Loads the "player" prefab from Resources and keeps it across scene loads until
        // Back_buttonclick_event destroys it.
        player = (GameObject)Instantiate(Resources.Load("player"));
        DontDestroyOnLoad(player);
        player.name = "Player";
        player.tag = "Player";

        // The as cast gives null when the component found is not a Character, and the next call
        // needs a real one.
        currentChar = player.GetComponent(typeof(Character)) as Character;
        currentChar.CreatePlayer(CharClass);
        
    }



    void Start()
    {
        left_button.clickEvent      += new System.EventHandler(Left_buttonclick_event);
        right_button.clickEvent     += new System.EventHandler(Right_buttonclick_event);

        back_button.clickEvent      += new System.EventHandler(Back_buttonclick_event);

        next_button.clickEvent      += new System.EventHandler(Next_buttonclick_event);
        previous_button.clickEvent  += new System.EventHandler(Previous_buttonclick_event);
        use_button.clickEvent       += new System.EventHandler(Use_buttonclick_event);

        i_slot_button[0].clickEvent += new System.EventHandler(I_Slot1_buttonclick_event);
        i_slot_button[1].clickEvent += new System.EventHandler(I_Slot2_buttonclick_event);
        i_slot_button[2].clickEvent += new System.EventHandler(I_Slot3_buttonclick_event);
        i_slot_button[3].clickEvent += new System.EventHandler(I_Slot4_buttonclick_event);
        i_slot_button[4].clickEvent += new System.EventHandler(I_Slot5_buttonclick_event);
        i_slot_button[5].clickEvent += new System.EventHandler(I_Slot6_buttonclick_event);
        i_slot_button[6].clickEvent += new System.EventHandler(I_Slot7_buttonclick_event);
        i_slot_button[7].clickEvent += new System.EventHandler(I_Slot8_buttonclick_event);
        i_slot_button[8].clickEvent += new System.EventHandler(I_Slot9_buttonclick_event);

        // Draws the first bag once the buttons are wired. Later redraws follow page changes and
        // item use.
        drawInventoryIcon();
    }

    private void Left_buttonclick_event(object sender, System.EventArgs e)
    {
        MoveCardToLeft();
    }

    private void Right_buttonclick_event(object sender, System.EventArgs e)
    {
        MoveCardToRight();
    }

    private void drawInventoryIcon()
    {
        // Hides every icon first, so slots past the last potion of this bag stay empty.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].gameObject.SetActive(false);
            }
        }

        int potionIndex = 0;
        int slotIndex   = 0;
        // Non-potion items are skipped without counting, so the offset counts potions only.
        // Example: bag 2 gives startIdx 9, potions 0 to 8 are passed over, and potions 9 to 17
        // fill slots 0 to 8.
        int startIdx = (currentBag - 1) * 9; 
        foreach (InventoryItem item in currentChar.inventory)
        {
            if (item is Potion)
            {
                if (potionIndex >= startIdx)
                {
                    // The item's name is used as the sprite name in the icon's current collection.
                    items[slotIndex].SetSprite(item.name);
                    items[slotIndex].gameObject.SetActive(true);
                    slotIndex++;
                }
                potionIndex++;

                // Stops after nine icons, matching the nine slot buttons.
                if (slotIndex == 9)
                { break; }
            }
        }

        // Shows the page as, for example, "2 / 4".
        bag_textmesh.text = currentBag.ToString() + " / " + maxBag.ToString();
        bag_textmesh.Commit();
    }

    private void Back_buttonclick_event(object sender, System.EventArgs e)
    {
        // Clears every slot highlight and the selection before closing, so the next opening starts
        // with nothing selected.
        for (int i = 0; i < i_slot_button.Length; i++)
        {
            i_slot_button[i].sprite.SetSprite("Hero_icon");
        }
        currentSelectedItem = -1;

        Destroy(player);
        gameObject.SetActive(false);
        // Hands control back to the normal GUI state and resumes the battle stage.
        GUIManager.GetInstance.currentState = GUIManager.GUI_state.normal;
        BattleStage.GetInstance.SetActiveGameState(true);

        HOTween.To(transform, 0.5f, new TweenParms().Prop("position", new Vector3(0, 25, -25)).Ease(EaseType.EaseOutSine).OnComplete(() =>
        {
            gameObject.SetActive(false);
            return;
        }));
    }

    private void Next_buttonclick_event(object sender, System.EventArgs e)
    {
        // Bags run from 1 to maxBag, and at the last bag this does nothing. The selection is
        // cleared because currentSelectedItem is relative to the page.
        if (currentBag < maxBag)
        {
            currentSelectedItem = -1;
            for (int i = 0; i < i_slot_button.Length; i++)
            {
                i_slot_button[i].sprite.SetSprite("Hero_icon");
            }

            currentBag += 1;
            drawInventoryIcon();
        }
    }

    private void Previous_buttonclick_event(object sender, System.EventArgs e)
    {
        // Stops at bag 1. Like Next, it clears the selection before redrawing.
        if (currentBag > 1)
        {
            currentSelectedItem = -1;
            for (int i = 0; i < i_slot_button.Length; i++)
            {
                i_slot_button[i].sprite.SetSprite("Hero_icon");
            }

            currentBag -= 1;
            drawInventoryIcon();
        }
    }

    //use item
    private void Use_buttonclick_event(object sender, System.EventArgs e)
    {
        // Acts only after Draw_Description has accepted a slot that holds a potion.
        if (currentSelectedItem >= 0)
        {
            // The bags show potions only, so the index counts potions: the slot plus nine per
            // earlier bag. For example, slot 2 in bag 3 gives the potion at 2 + 18 = 20.
            InventoryItem item = currentChar.inventory.FindAll(inv => inv is Potion)[currentSelectedItem + (currentBag - 1) * 9];
            Potion potion = item as Potion;
            // The effect is applied before the item is removed, and it uses currentCardIndex to
            // pick the hero.
            bridgeFunction(potion.function, potion.addHealth);
            currentChar.RemoveItem(item);

            // Later potions shift down after removal, so the old slot may now hold a different
            // potion. Clearing the selection stops a second press from using it unseen.
            currentSelectedItem = -1;
            for (int i = 0; i < i_slot_button.Length; i++)
            {
                i_slot_button[i].sprite.SetSprite("Hero_icon");
            }

            //save iteminfo to textM
            List<string> itemNamelist = new List<string>();
            // Saves every remaining item, not just potions, so Awake can rebuild the whole
            // inventory.
            foreach (InventoryItem item_inInventory in currentChar.inventory)
            {
                itemNamelist.Add(item_inInventory.name);
            }

            // Serialises the name list as a JSON array of strings, the shape Awake deserialises.
            System.Text.StringBuilder sb    = new System.Text.StringBuilder();
            JsonWriter                writer= new JsonWriter(sb);
            writer.Write(itemNamelist);

            // Stores the string in the same SaveManager field that Awake reads, then calls
            // SaveItem.
            SaveManager.GetInstance.itemDataDict = sb.ToString();
            SaveManager.GetInstance.SaveItem();

            drawInventoryIcon();
        }
    }

    /// <summary>
    /// Applies a potion effect chosen by its function string; an unmatched string changes nothing
    /// but still refreshes the labels. point is a flat amount for Heal, AddExp and AddSoul, and a
    /// percentage of maxHP for HealPercent, AllHealPercent and Resurrection.
    /// </summary>
    private void bridgeFunction(string function, int point)
    {
        if (function == "Heal")
        {
            // Flat heal capped at maxHP: with hp 90, maxHP 100 and point 30, hp becomes 100, not
            // 120.
            if (HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp + point > HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP)
            {
                HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp = HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP;
            }
            else
            {
                HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp += point;
            }
        }
        else if(function == "HealPercent")
        {
            // Dividing by 100f keeps fractions: maxHP 250 and point 10 give 25. With hp 240 the
            // sum would pass 250, so hp is set to 250.
            float restoreHp = HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP * point / 100f;
            if (HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp + restoreHp > HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP)
            {
                HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp = HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP;
            }
            else
            {
                HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp += restoreHp;
            }
        }
        else if (function == "AddExp")
        {
            GUIManager.GetInstance.AddExp(point);
        }
        else if (function == "AddSoul")
        {
            GUIManager.GetInstance.AddSoul(point);
        }
        else if (function == "Resurrection")
        {
            // Revives the hero first, then sets hp directly instead of adding to it: point 50 on
            // maxHP 200 leaves hp at 100.
            HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].ForceReborn();
            HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp = HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP * point / 100f;
        }
        else if (function == "AllHealPercent")
        {
            // The same capped percentage heal as HealPercent, applied to every hero in
            // list_heroBeh whatever card is selected.
            for (int i = 0; i < HeroesManager.Get_Instance.list_heroBeh.Count; i++)
            {
                float restoreHp = HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP * point / 100f;
                if (HeroesManager.Get_Instance.list_heroBeh[i].stat.hp + restoreHp > HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP)
                {
                    HeroesManager.Get_Instance.list_heroBeh[i].stat.hp = HeroesManager.Get_Instance.list_heroBeh[i].stat.maxHP;
                }
                else
                {
                    HeroesManager.Get_Instance.list_heroBeh[i].stat.hp += restoreHp;
                }
            }
        }

        // Redraws gold, soul, exp and the selected hero's stats so the effect shows at once.
        RefreshTextmesh();
    }

    /// <summary>
    /// Each slot button passes its fixed 0-based position; Draw_Description adds the bag offset.
    /// </summary>
    private void I_Slot1_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(0);
    }

    private void I_Slot2_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(1);
    }

    private void I_Slot3_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(2);
    }

    private void I_Slot4_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(3);
    }

    private void I_Slot5_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(4);
    }

    private void I_Slot6_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(5);
    }

    private void I_Slot7_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(6);
    }

    private void I_Slot8_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(7);
    }

    private void I_Slot9_buttonclick_event(object sender, System.EventArgs e)
    {
        Draw_Description(8);
    }

    private void Draw_Description(int slot)
    {
        // Clears any earlier highlight first, so at most one slot is marked.
        currentSelectedItem = -1;
        for (int i = 0; i < i_slot_button.Length; i++)
        {
            i_slot_button[i].sprite.SetSprite("Hero_icon");
        }

        // Uses the same potion index as drawInventoryIcon: slot 4 in bag 2 is potion 13.
        int itemIdx = slot + (currentBag - 1) * 9;
        List<InventoryItem> potions = currentChar.inventory.FindAll(inv => inv is Potion);
        // A slot past the last potion leaves nothing selected, so Use cannot reach a missing
        // item.
        if (itemIdx < potions.Count)
        {
            // Stores the slot, not itemIdx, because Use_buttonclick_event adds the bag offset
            // again.
            currentSelectedItem = slot;
            i_slot_button[slot].sprite.SetSprite("Slot_icon");

            //send description to message box
            messages.AddMessage(potions[itemIdx].fullName + " : \r\n" +
                                potions[itemIdx].description,
                                6);

        }
    }

    /// <summary>
    /// Polls input on each call and turns a press, drag and release that starts on a collider
    /// tagged Card into one card step. The editor and web player read the mouse; Android and iPhone
    /// read the first touch. Each path acts only while its ray hits some collider.
    /// </summary>
    public void UpdateInventoryItem()
    {
        RaycastHit hit;
        if (Application.isEditor || Application.isWebPlayer)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (hit.collider.tag == "Card")
                    {
                        // Only a press that starts on a card arms the drag. Any other press zeroes
                        // clickPos, and currentPos then stays equal to it, so the release sees no
                        // movement.
                        _isTouchCard = true;
                        clickPos = Input.mousePosition;
                    }
                    else
                    {
                        clickPos = Vector3.zero;
                    }
                    // Resets the end point so a stale value from the previous swipe is not reused,
                    // and starts the drag at the press, so a release without a move moves nothing.
                    lastPos = Vector3.zero;
                    currentPos = clickPos;
                }
                else if (Input.GetMouseButton(0) == true)
                {
                    // Drag positions update only while a card press is armed.
                    if (_isTouchCard == true)
                    {
                        currentPos = Input.mousePosition;
                    }
                }
                else if (Input.GetMouseButtonUp(0) == true)
                {
                    // Disarms the drag before the direction is decided.
                    _isTouchCard = false;
                    // The last drag position becomes the end point of the swipe. Without any drag
                    // movement it is the press position.
                    lastPos = currentPos;
                    currentPos = Vector3.zero;
                    MoveCard();
                }
            }
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                if (Physics.Raycast(ray, out hit))
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (hit.collider.tag == "Card")
                        {
                            _isTouchCard = true;
                            clickPos = touch.position;
                        }
                        else
                        {
                            clickPos = Vector3.zero;
                        }
                        lastPos = Vector3.zero;
                        currentPos = clickPos;
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        if (_isTouchCard == true)
                        {
                            currentPos = touch.position;
                            // On touch devices the three cards also follow the finger sideways
                            // during the drag, scaled by the frame timings. SlideCardToTargetPos
                            // later tweens them back to the anchors.
                            float dragScale = Time.deltaTime * Time.fixedDeltaTime * 30;
                            Vector2 touchDeltaPosition = touch.deltaPosition;
                            cardSprites[0].transform.position = cardSprites[0].transform.position + new Vector3(touchDeltaPosition.x * dragScale, 0, 0);
                            cardSprites[1].transform.position = cardSprites[1].transform.position + new Vector3(touchDeltaPosition.x * dragScale, 0, 0);
                            cardSprites[2].transform.position = cardSprites[2].transform.position + new Vector3(touchDeltaPosition.x * dragScale, 0, 0);
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        // A cancelled touch ends the swipe the same way as a finished one.
                        _isTouchCard = false;
                        lastPos = currentPos;
                        currentPos = Vector3.zero;
                        MoveCard();
                    }
                }
            }
        }
    }

    private void MoveCard()
    {
        // A release left of the press steps left and a release right of it steps right; equal x,
        // as in a tap, does nothing. Example: a press at x 400 and a release at 250 call
        // MoveCardToLeft.
        if (lastPos.x < clickPos.x)
        {
            MoveCardToLeft();
        }
        else if (lastPos.x > clickPos.x)
        {
            MoveCardToRight();
        }
    }

    private void MoveCardToLeft()
    {
        // Wraps around the hero list: with three heroes, index 0 goes to 2.
        if (currentCardIndex > 0)
        {
            currentCardIndex--;
        }
        else if (currentCardIndex == 0)
        {
            currentCardIndex = HeroesManager.Get_Instance.createHeroList.Count - 1;
        }
        
        // The support index wraps on its own over the dict_unitNamePairID entries.
        if (upgradeType == UpgradeType.support)
        {
            currentSupportCard = (currentSupportCard > 0) ? (currentSupportCard -= 1) : (GUIManager.GetInstance.dict_unitNamePairID.Count - 1);
        }

        SlideCardToTargetPos();
    }

    private void MoveCardToRight()
    {
        // At the last hero it wraps to 0, so with three heroes index 2 goes back to 0.
        if (currentCardIndex < HeroesManager.Get_Instance.createHeroList.Count - 1)
        {
            currentCardIndex++;
        }
        else if (currentCardIndex == HeroesManager.Get_Instance.createHeroList.Count - 1)
        {
            currentCardIndex = 0;
        }


        if (upgradeType == UpgradeType.support)
        {
            // Steps the support index forward and wraps to 0 after the last key.
            currentSupportCard = (currentSupportCard < GUIManager.GetInstance.dict_unitNamePairID.Count - 1) ? (currentSupportCard += 1) : (0);
        }

        SlideCardToTargetPos();
    }

    private void SlideCardToTargetPos()
    {
        // In hero mode card i always shows the i-th name of createHeroList, so the sprites keep
        // fixed heroes and only their positions change.
        if (upgradeType == UpgradeType.hero)
        {
            for (int i = 0; i < heroCardNumber; i++)
            {
                cardSprites[i].SetSprite(hero_cardCollection, HeroesManager.Get_Instance.createHeroList[i]);
            }
            SyncronizeHeroCardStat();
        }
        else if (upgradeType == UpgradeType.support)
        {
            // Support mode shows the same selected support name on all three cards.
            supportCardNames = new string[GUIManager.GetInstance.dict_unitNamePairID.Count];
            GUIManager.GetInstance.dict_unitNamePairID.Keys.CopyTo(supportCardNames, 0);

            for (int i = 0; i < heroCardNumber; i++)
            {
                cardSprites[i].SetSprite(support_cardCollection, supportCardNames[currentSupportCard]);
            }
            SyncronizeSupportCardStat();
        }

        float moveTime = 0.5f;

        // Rotates the cards so that sprite currentCardIndex tweens to fixedCardTransforms[0] and
        // the other two follow in order. For index 1, cards 1, 2 and 0 go to anchors 0, 1 and 2.
        // Any other index starts no tween.
        if (currentCardIndex == 0)
        {
            HOTween.To(cardSprites[0].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
            HOTween.To(cardSprites[1].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
            HOTween.To(cardSprites[2].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
        }
        else if (currentCardIndex == 1)
        {
            HOTween.To(cardSprites[1].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
            HOTween.To(cardSprites[2].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
            HOTween.To(cardSprites[0].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
        }
        else if (currentCardIndex == 2)
        {
            HOTween.To(cardSprites[2].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[0].localPosition));
            HOTween.To(cardSprites[0].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[1].localPosition));
            HOTween.To(cardSprites[1].transform, moveTime, new TweenParms().Prop("localPosition", fixedCardTransforms[2].localPosition));
        }
    }

    private void SyncronizeHeroCardStat()
    {
        // When the selected index has no entry in list_heroBeh, every stat label shows a dash
        // instead.
        if (currentCardIndex < HeroesManager.Get_Instance.list_heroBeh.Count)
        {
            int level = HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.level;

            lv_textmesh.text = "Level : " + level;
            lv_textmesh.Commit();

            HP_textmesh.text = "Hp : " + HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.hp;
            HP_textmesh.Commit();

            maxHP_textmesh.text = "MaxHp : " + HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.maxHP;
            maxHP_textmesh.Commit();


            attack_textmesh.text = "Attack : " + HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.attack;
            attack_textmesh.Commit();

            atk_speed_textmesh.text = "Atk Speed : " + HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.attackSpeed;
            atk_speed_textmesh.Commit();

            defense_textmesh.text = "Defense : " + HeroesManager.Get_Instance.list_heroBeh[currentCardIndex].stat.defense;
            defense_textmesh.Commit();


        }
        else
        {
            lv_textmesh.text = "Level : -";
            lv_textmesh.Commit();

            HP_textmesh.text = "Hp : -";
            HP_textmesh.Commit();

            maxHP_textmesh.text = "MaxHp : -";
            maxHP_textmesh.Commit();

            attack_textmesh.text = "Attack : -";
            attack_textmesh.Commit();

            atk_speed_textmesh.text = "Atk Speed : -";
            atk_speed_textmesh.Commit();

            defense_textmesh.text = "Defense : -";
            defense_textmesh.Commit();
        }


    }

    private void SyncronizeSupportCardStat()
    {
        // Looks up the selected support unit's config by name. The Hp label is not rewritten here
        // and keeps its last text.
        int level = UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames[currentSupportCard]].level;

        lv_textmesh.text = "Level : " + level;
        lv_textmesh.Commit();

        maxHP_textmesh.text = "MaxHp : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames[currentSupportCard]].maxHP;
        maxHP_textmesh.Commit();


        attack_textmesh.text = "Attack : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames[currentSupportCard]].attack;
        attack_textmesh.Commit();

        atk_speed_textmesh.text = "Atk Speed : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames[currentSupportCard]].attackSpeed;
        atk_speed_textmesh.Commit();

        defense_textmesh.text = "Defense : " + UnitManager.ShareUnitConfig.unitsConfig_Dict[supportCardNames[currentSupportCard]].defense;
        defense_textmesh.Commit();
    }

    private void RefreshTextmesh()
    {
        // Refreshes the currency labels, then the hero stat labels whatever upgradeType is.
        gold_textmesh.text   = "Gold : " + SaveManager.GetInstance.gold;
        gold_textmesh.Commit();

        soul_textmesh.text   = "Soul : " + GUIManager.GetInstance.soulsScore;
        soul_textmesh.Commit();

        exp_textmesh.text    = "Exp : " + GUIManager.GetInstance.exp_score;
        exp_textmesh.Commit();

        SyncronizeHeroCardStat();
    }
}
