/*
 * Runs the potion shop screen. Awake loads the item catalogue, spawns a shopkeeper stocked from a
 * fixed name list and a player character, and restores the player's items from the JSON name list
 * in SaveManager.itemDataDict. Start wires the buttons and draws both grids. Tapping a shop slot
 * sets the trade button's label to "Buy" and tapping an inventory slot sets it to "Sell"; that
 * label decides what a press does. Each trade updates gold, rewrites the name list and saves
 * through SaveManager, and CloseThisObject destroys both characters and slides the panel away.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

using JsonFx.Json;

public class ShopControl : MonoBehaviour {

	/// <summary>
	/// Filled lazily from WorldMapStage's shopGUI reference on the first access through
	/// GetInstance.
	/// </summary>
	public static ShopControl _Instance;
	
	public static ShopControl GetInstance{
		get{
			if(_Instance == null){
				_Instance = WorldMapStage.GetInstance.shopGUI;
			}
			return _Instance;
		}
	}
	
	/// <summary>
	/// Set while a press that began on a collider tagged "Card" is held; only UpdateInventoryItem
	/// reads or writes it.
	/// </summary>
	private bool _isTouchCard = false;

	private int currentCardIndex;

	public InventoryControl inventoryControl = new InventoryControl();
	
	/// <summary>
	/// The inventory page shown, from 1 to maxBag. Each page holds 9 potions, so 4 pages match the
	/// 36-item cap checked when buying.
	/// </summary>
	private int currentBag = 1;
	private int maxBag = 4;
	
	/// <summary>
	/// The 1-based shop slot chosen last, taken from the button's name. Buy reads inventory index
	/// npcSelectedItem - 1.
	/// </summary>
	private int npcSelectedItem = -1;
	/// <summary>
	/// The 0-based slot on the current inventory page, or -1 for none. The potion it denotes sits
	/// at index slot + (currentBag - 1) * 9.
	/// </summary>
	private int currentSelectedItem = -1;
	
	private Vector3 clickPos = Vector3.zero;
	private Vector3 currentPos = Vector3.zero;
    private Vector3 lastPos = Vector3.zero;

	private string[] supportCardNames;
	
	public tk2dTextMesh gold_textmesh;
	public tk2dTextMesh price_textmesh;
	public tk2dTextMesh bag_textmesh;
	public tk2dTextMesh buysell_textmesh;
	public tk2dTextMesh Detail_textmesh;
	
	public Mz_GuiButtonBeh buysell_button;
	
	public Mz_GuiButtonBeh back_button;
	public Mz_GuiButtonBeh next_button;
	public Mz_GuiButtonBeh previous_button;
	
	public Mz_GuiButtonBeh[] s_slot_button;
	public tk2dSprite[] s_items;
	
	/// <summary>
	/// The inventory slot buttons and the sprites drawn on the current page. Start subscribes
	/// indices 0 to 8.
	/// </summary>
	public Mz_GuiButtonBeh[] i_slot_button;
	public tk2dSprite[] items;

	public tk2dSprite item_preview;
	
	public GameObject mainCamera;
	public CameraControl mainCameraControl;
	
	public MessageControl messages;
	
	public GameObject npc;
	public Character npcChar;
	
	public GameObject player;
	public Character currentChar;
	
	private Touch touch;

    private void Awake()
    {
		// The catalogue must be loaded before CreateNpc and the restore loop below, because both
		// look items up by name.
		inventoryControl.LoadItems();
		
		//loads MessageControl script
        messages = (MessageControl)GetComponent(typeof(MessageControl));

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainCameraControl = (CameraControl)mainCamera.GetComponent(typeof(CameraControl));

        // The shopkeeper is created before the player, and both are instantiated from the same
        // "player" prefab.
        CreateNpc(CharacterClasses.All);
        CreatePlayer(CharacterClasses.Warrior);

        // itemDataDict holds a JSON array of item names, the format BuySell_buttonclick_event
        // writes. Each name is looked up again, so the player gets fresh catalogue copies.
        JsonReader reader = new JsonReader(SaveManager.GetInstance.itemDataDict);
        print("reader: " + reader);
        if (reader != null)
        {
            string[] items = reader.Deserialize<string[]>();
            if (items != null)
            {
                foreach (string item in items)
                {
                    currentChar.AddItem(inventoryControl.FindItem(item), true);
                }
            }
        }

        RefreshTextmesh();
    }
	
	void OnEnable()
	{
		// Each time the panel is enabled, it slides to (0, 0, -25) over half a second;
		// CloseThisObject runs the opposite slide.
		HOTween.To(transform, 0.5f, 
            new TweenParms().Prop("position", new Vector3(0, 0, -25)).Ease(EaseType.EaseInSine)
			.OnComplete(() => 
			{
			})
		);
	}
	
	void CreateNpc(CharacterClasses CharClass) {
        npc = (GameObject)Instantiate(Resources.Load("player"));
        npc.name = "Npc";
        npc.tag = "Player";
		npcChar = npc.GetComponent(typeof(Character)) as Character;
		npcChar.CreatePlayer(CharClass);
		
		// This is the shop's stock in this order. Shop slot n later reads npcChar.inventory[n -
		// 1].
		string[] itemNames = new string[]{"Herb_S", "Herb_M", "Herb_L", "Herb_XL", "Health_S", "Health_M", "Resurrection_S", "Soul_S", "Soul_M"};
		
		foreach (string itemName in itemNames)
		{
            npcChar.AddItem(inventoryControl.FindItem(itemName), true);
		}
	}
	
	void CreatePlayer(CharacterClasses CharClass) {
        player = (GameObject)Instantiate(Resources.Load("player"));
        // Only the player survives scene loads, so CloseThisObject destroys it explicitly.
        DontDestroyOnLoad(player);
        player.name = "Player";
        player.tag = "Player";
		currentChar = player.GetComponent(typeof(Character)) as Character;
		currentChar.CreatePlayer(CharClass);
	}

    void Start()
    {
        // All shop slots share one handler that reads the slot number from the button's name. Each
        // inventory slot gets its own handler with a fixed index.
        buysell_button.clickEvent += new System.EventHandler(BuySell_buttonclick_event);

        back_button.clickEvent += new System.EventHandler(Back_buttonclick_event);
        next_button.clickEvent += new System.EventHandler(Next_buttonclick_event);
        previous_button.clickEvent += new System.EventHandler(Previous_buttonclick_event);
        for (int i = 0; i < s_slot_button.Length; i++)
        {
            s_slot_button[i].clickEvent += new System.EventHandler(S_Slot_buttonclick_event);
        }
        
        i_slot_button[0].clickEvent += new System.EventHandler(I_Slot1_buttonclick_event);
        i_slot_button[1].clickEvent += new System.EventHandler(I_Slot2_buttonclick_event);
        i_slot_button[2].clickEvent += new System.EventHandler(I_Slot3_buttonclick_event);
        i_slot_button[3].clickEvent += new System.EventHandler(I_Slot4_buttonclick_event);
        i_slot_button[4].clickEvent += new System.EventHandler(I_Slot5_buttonclick_event);
        i_slot_button[5].clickEvent += new System.EventHandler(I_Slot6_buttonclick_event);
        i_slot_button[6].clickEvent += new System.EventHandler(I_Slot7_buttonclick_event);
        i_slot_button[7].clickEvent += new System.EventHandler(I_Slot8_buttonclick_event);
        i_slot_button[8].clickEvent += new System.EventHandler(I_Slot9_buttonclick_event);
 
        // Starts with shop slot 1 selected, so the trade button begins as "Buy".
        drawNpcShopIcon();
		drawInventoryIcon();
		Draw_NpcDescription(1);
    }

    private void drawNpcShopIcon()
    {
        // Every sprite is hidden first, so a slot left over from a previous draw doesn't stay
        // visible.
        for (int i = 0; i < s_items.Length; i++)
        {
            if (s_items[i] != null)
            {
                s_items[i].gameObject.SetActive(false);
            }
        }

        int count = 0;
        // Only potions get a sprite, in inventory order, looked up by the item's name.
        foreach (InventoryItem inv in npcChar.inventory)
        {
            if (inv is Potion)
            {
                s_items[count].SetSprite(inv.name);
                s_items[count].gameObject.SetActive(true);
                count++;
            }
        }
    }

    private void drawInventoryIcon()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].gameObject.SetActive(false);
            }
        }

        // potionIndex counts the potions seen, and slotIndex counts the sprites filled. For
        // example, on bag 2 startIdx is 9: potions 0–8 are skipped, potions 9–17 fill slots 0–8,
        // and the loop stops once slotIndex reaches 9. Non-potion items are neither drawn nor
        // counted.
        int potionIndex = 0;
        int slotIndex = 0;
        int startIdx = (currentBag - 1) * 9;
        foreach (InventoryItem inv in currentChar.inventory)
        {
            if (inv is Potion)
            {
                if (potionIndex >= startIdx)
                {
                    items[slotIndex].SetSprite(inv.name);
                    items[slotIndex].gameObject.SetActive(true);
                    slotIndex++;                    
                }

                potionIndex++;

                if (slotIndex == 9)
                {
                    break;
                }
            }
        }

        // The label reads, for example, "2 / 4", and Commit applies the new text.
        bag_textmesh.text = currentBag.ToString() + " / " + maxBag.ToString();
        bag_textmesh.Commit();
    }

    private void BuySell_buttonclick_event(object sender, System.EventArgs e)
    {
        List<string> list = new List<string>();
        int totalGold = SaveManager.GetInstance.gold;
        // The label set by the last slot tap picks the branch: Draw_NpcDescription writes "Buy",
        // and Draw_Description writes "Sell".
        if (buysell_textmesh.text == "Buy")
        {
            // 36 is the player's item cap, 4 pages of 9. npcSelectedItem is 1-based, so slot 3
            // reads index 2.
            if (npcChar.inventory.Count > 0 && npcSelectedItem <= npcChar.inventory.Count && currentChar.inventory.Count < 36)
            {
                int itemPrice = npcChar.inventory[npcSelectedItem - 1].price;
                string itemName = npcChar.inventory[npcSelectedItem - 1].name;

                if (totalGold >= itemPrice)
                {
                    // The purchase is a new catalogue copy, not the shopkeeper's own instance, and
                    // the shopkeeper's inventory is left unchanged.
                    InventoryItem item = inventoryControl.FindItem(itemName);
                    currentChar.AddItem(item, true);
                    // The whole inventory is written out as a JSON array of names that replaces
                    // itemDataDict; Awake reads this same list back.
                    foreach (InventoryItem inv in currentChar.inventory)
                    {
                        list.Add(inv.name);
                    }

                    StringBuilder sb = new StringBuilder();
                    JsonWriter writer = new JsonWriter(sb);
                    writer.Write(list);
                    SaveManager.GetInstance.gold = totalGold - itemPrice;
                    SaveManager.GetInstance.itemDataDict = sb.ToString();
                    SaveManager.GetInstance.SaveTrade();
                    drawInventoryIcon();
                }
            }
        }
        else if (buysell_textmesh.text == "Sell")
        {
            // For example, slot 2 on bag 3 gives sellIndex 2 + 18 = 20, the 21st potion in
            // inventory order.
            int sellIndex = currentSelectedItem + ((currentBag - 1) * 9);
            List<InventoryItem> potions = currentChar.inventory.FindAll(inv => inv is Potion);
            if (currentChar.inventory.Count > 0 && currentSelectedItem >= 0 && sellIndex < potions.Count)
            {
                // Selling refunds half the price using integer division, so a price of 15 refunds
                // 7.
                int itemPrice = potions[sellIndex].price / 2;
                InventoryItem item = potions[sellIndex];
                currentChar.RemoveItem(item);
                foreach (InventoryItem inv in currentChar.inventory)
                {
                    list.Add(inv.name);
                }

                StringBuilder sb = new StringBuilder();
                JsonWriter writer = new JsonWriter(sb);
                writer.Write(list);
                drawInventoryIcon();
                SaveManager.GetInstance.gold = totalGold + itemPrice;
                SaveManager.GetInstance.itemDataDict = sb.ToString();
                SaveManager.GetInstance.SaveTrade();
            }
            else
            {
                // If no potion sits at the selected place, the selection and its highlight are
                // cleared and nothing is traded.
                currentSelectedItem = -1;
                for (int ii = 0; ii < i_slot_button.Length; ii++)
                {
                    i_slot_button[ii].sprite.SetSprite("Hero_icon");
                }
                drawInventoryIcon();
            }
        }

        // This runs after either branch, even when no trade took place.
        RefreshTextmesh();
    }
	
	internal void CloseThisObject() {

        // Clears the highlights and the selection, so a reopened shop starts with nothing chosen.
        for (int e = 0; e < i_slot_button.Length; e++)
        {
            i_slot_button[e].sprite.SetSprite("Hero_icon");
        }

        currentSelectedItem = -1;

        // CreatePlayer marked player DontDestroyOnLoad, so it is destroyed here; otherwise it
        // would outlive the scene.
        Destroy(player);
        Destroy(npc);

        HOTween.To(transform, 0.5f,
            new TweenParms().Prop("position", new Vector3(0, 25, -25)).Ease(EaseType.EaseOutSine)
            .OnComplete(() =>
            {
                // Once the slide up finishes, the world map returns to its general state and
                // refreshes its labels, and then the panel is deactivated.
                WorldMapStage.GetInstance.curSceneState = WorldMapStage.SceneState.general;
                WorldMapStage.GetInstance.SyncDisplayTextmeshLabel();
                gameObject.SetActive(false);
            })
        );
	}

    private void Back_buttonclick_event(object sender, System.EventArgs e)
    {
        CloseThisObject();
    }

    private void Next_buttonclick_event(object sender, System.EventArgs e)
    {
        // Paging clears the selection, because the same slot number means a different potion on
        // another page.
        if (currentBag < maxBag)
        {
            currentSelectedItem = -1;
            for (int ii = 0; ii < i_slot_button.Length; ii++)
            {
                i_slot_button[ii].sprite.SetSprite("Hero_icon");
            }
            currentBag++;
            drawInventoryIcon();
        }
    }

    private void Previous_buttonclick_event(object sender, System.EventArgs e)
    {
        if (currentBag > 1)
        {
            currentSelectedItem = -1;
            for (int ii = 0; ii < i_slot_button.Length; ii++)
            {
                i_slot_button[ii].sprite.SetSprite("Hero_icon");
            }
            currentBag--;
            drawInventoryIcon();
        }
    }

    private void Use_buttonclick_event(object sender, System.EventArgs e)
    {
        if (currentSelectedItem >= 0)
        {
            InventoryItem item = currentChar.inventory.FindAll(inv => inv is Potion)[currentSelectedItem + ((currentBag - 1) * 9)];
            currentChar.RemoveItem(item);
            currentSelectedItem = -1;
            for (int i = 0; i < i_slot_button.Length; i++)
            {
                i_slot_button[i].sprite.SetSprite("Hero_icon");
            }
            drawInventoryIcon();
        }
    }

    private void S_Slot_buttonclick_event(object sender, System.EventArgs e)
    {
        Mz_GuiButtonBeh button = (Mz_GuiButtonBeh)sender;
        // The button's GameObject name must be the 1-based slot number; otherwise int.Parse throws
        // FormatException.
        Draw_NpcDescription(int.Parse(button.name));
    }
	
	/// <summary>
	/// The nine inventory handlers pass 0-based slots 0–8, unlike shop slots, which start at 1.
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
	
	private void Draw_NpcDescription(int slot)
	{
        // Choosing a shop slot clears the inventory selection and every highlight before the new
        // one is drawn.
        currentSelectedItem = -1;
        for (int i = 0; i < i_slot_button.Length; i++)
        {
            i_slot_button[i].sprite.SetSprite("Hero_icon");
        }

		for (int i = 0; i < s_slot_button.Length; i++)
		{
			s_slot_button[i].sprite.SetSprite("Hero_icon");
		}

        // The slot is stored even when it is empty. Buy's guard then rejects it, because
        // npcSelectedItem is larger than the inventory count.
        npcSelectedItem = slot;

        int index = slot - 1;
        int itemPrice = 0;
        string itemFullName = string.Empty;
        // For example, slot 1 reads npcChar.inventory[0]. The preview sprite is looked up by
        // fullName, while the grid sprites use name. An empty slot leaves the price shown at 0.
        if (index < npcChar.inventory.Count)
        {
            itemPrice = npcChar.inventory[index].price;
			s_slot_button[index].sprite.SetSprite("Slot_icon");
			itemFullName = npcChar.inventory[index].fullName;
			item_preview.SetSprite(itemFullName);
			var inv = npcChar.inventory[index];
            AddMessage(inv.fullName + " : \r\n" + inv.description);
        }

        price_textmesh.text = "Price : " + itemPrice.ToString();
        price_textmesh.Commit();
        buysell_textmesh.text = "Buy";
        buysell_textmesh.Commit();
	}
    
    private void Draw_Description(int slot)
    {
        for (int i = 0; i < i_slot_button.Length; i++)
        {
            i_slot_button[i].sprite.SetSprite("Hero_icon");
        }

		for (int i = 0; i < s_slot_button.Length; i++)
		{
			s_slot_button[i].sprite.SetSprite("Hero_icon");
		}              

        int itemPrice = 0;
		string itemFullName = string.Empty;
		// For example, slot 4 on bag 2 gives index 4 + 9 = 13, counted over the player's potions
		// only.
		int index = slot + ((currentBag - 1) * 9);
		List<InventoryItem> potions = currentChar.inventory.FindAll(item => item is Potion);
        if (index < potions.Count)
        {
            // The selection is recorded only when a potion fills the slot.
            currentSelectedItem = slot;
            itemPrice = potions[index].price;
			i_slot_button[slot].sprite.SetSprite("Slot_icon");
			itemFullName = potions[index].fullName;
			item_preview.SetSprite(itemFullName);
			var inv = potions[index];
			AddMessage(inv.fullName + " : \r\n" + inv.description);
        }

        // Shows half the price to match the Sell refund, so a price of 15 shows 7.
        price_textmesh.text = "Price : " + (itemPrice / 2).ToString();
        price_textmesh.Commit();
        buysell_textmesh.text = "Sell";
        buysell_textmesh.Commit();
    }
    
    private void AddMessage(string msg)
    {
        Detail_textmesh.text = msg;
        Detail_textmesh.Commit();
    }

    /// <summary>
    /// Tracks a press-and-drag on colliders tagged "Card". The press records clickPos and resets
    /// lastPos, the drag updates currentPos only while _isTouchCard holds, and the release copies
    /// currentPos into lastPos. The editor and web player read the mouse, iPhone and Android builds
    /// read the first touch, and other platforms do nothing.
    /// </summary>
    public void UpdateInventoryItem()
    {
        RaycastHit hit;

        if (Application.isEditor || Application.isWebPlayer)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Phases are handled only while the ray hits a collider, so input over empty space
            // changes no state.
            if (Physics.Raycast(ray, out hit))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (hit.collider.tag == "Card")
                    {
                        _isTouchCard = true;
                        clickPos = Input.mousePosition;
                    }
                    else
                    {
                        clickPos = Vector3.zero;
                    }
                    lastPos = Vector3.zero;
                }
                else if (Input.GetMouseButton(0))
                {
                    if (_isTouchCard)
                    {
                        currentPos = Input.mousePosition;
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    _isTouchCard = false;
                    lastPos = currentPos;
                    currentPos = Vector3.zero;
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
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
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
						if (_isTouchCard)
						{
							currentPos = touch.position;
						}
                    }
					else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        _isTouchCard = false;
                        lastPos = currentPos;
                        currentPos = Vector3.zero;
                    }
                }
            }
        }
    }
    
    private void RefreshTextmesh()
    {
        gold_textmesh.text = "Gold : " + SaveManager.GetInstance.gold.ToString(); 
        gold_textmesh.Commit();
    }
}
