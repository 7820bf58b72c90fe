/*
 * Drives a shop screen where the player browses spaceships, trails and rockets one item at a time,
 * then buys or equips the shown item. The singleton keeps one active category at a time by copying
 * that category's inspector lists into working lists (objList, currentItem), and every browse,
 * preview and colour step reads those copies through _index. Arrow clicks only raise flags, and
 * Update then animates the item turning out, swaps to the neighbouring index with wrap-around, and
 * turns the new one back in. Category clicks are also deferred to Update and are only applied once
 * no rotation is running. Ownership, purchases and the equipped index for each category are read
 * from and written to SaveManager state, which is saved after each equip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class _MGR_Customization : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// soundInterface plays on arrow clicks and soundSelected plays when an item is equipped, both
    /// at the main camera's position.
    /// </summary>
    public AudioClip soundInterface, soundSelected;
    /// <summary>
    /// Backing field for Instance; Awake sets it to the first instance that wakes.
    /// </summary>
    private static _MGR_Customization p_instance = null;
    
    [Header("[Objects Shop]")]
    public TextMeshProUGUI objectBuySetText;
    /// <summary>
    /// Phases of one browse step: isRotating keeps Update calling LevelRotation, isRotatingOut
    /// covers the turn away to 90 degrees, and isRotatingIn covers the turn back toward 0.
    /// </summary>
    bool isRotatingOut = true ,isRotatingIn, isRotating;
    /// <summary>
    /// Marks that the index swap has already happened in the current rotation, so the item changes
    /// only once even though the swap branch is reached every frame while rotating in.
    /// </summary>
    bool isCreated;
    /// <summary>
    /// Direction of the running rotation, and also a lock: the click handlers ignore input while
    /// either flag is true.
    /// </summary>
    public bool buttonRight, buttonLeft;

    /// <summary>
    /// Position of the displayed item in objList, which is the active category's list.
    /// </summary>
    public int _index;
    /// <summary>
    /// Copies of the saved equipped indices, which SetObject and OnObjectSelect compare against to
    /// detect the item that is already equipped.
    /// </summary>
    private int activeSpaceshipIndex, activeTrailIndex, activeRocketIndex;
    /// <summary>
    /// Pending category switches that Update consumes once no rotation is running.
    /// </summary>
    bool isTrail, isRocket;
    /// <summary>
    /// Active category key; every branch in this class compares against "spaceship", "trail" or
    /// "rocket".
    /// </summary>
    public string currentName = "spaceship";

    [System.Serializable]
    public class Object
    {
        public GameObject _object; 
        public int _priceJeton, _priceGemme, _levelRequired;
    }
    /// <summary>
    /// Working copies of the active category's lists, refilled by CategorieSelection whenever the
    /// category changes.
    /// </summary>
    List<Object> objList;
    List<GameObject> currentItem;
    /// <summary>
    /// True until the first CategorieSelection call, which takes the lighter start-up path.
    /// </summary>
    bool isStart = true;

    [Header("[Spaceship Objects]")]
    public List<Object> objSpaceship;
    public List<GameObject> currentSpaceship;
    /// <summary>
    /// Starts true, so the first Update runs CategorieSelection for spaceships.
    /// </summary>
    bool isSpaceship = true;

    [Header("[Trail Objects]")]
    public List<Object> objTrail;
    public List<GameObject> currentTrail;
    /// <summary>
    /// Particle objects enabled by ObjectPreview in the trail category; ChangeColor recolours them
    /// and needs them to be set first.
    /// </summary>
    GameObject firstTrail, secondTrail;
    
    [Header("[Rocket Objects]")]
    public List<Object> objRocket;
    public List<GameObject> currentRocket;
    /// <summary>
    /// Sprites recoloured in the rocket category, indexed by _index like objRocket.
    /// </summary>
    public List<GameObject> rockets;

    #endregion
    public static _MGR_Customization Instance
    {
        get
        {
            return p_instance;
        }
    }
    /// <summary>
    /// Makes this the singleton, loads the spaceship category into the working lists and shows the
    /// saved spaceship, so objList must not be empty and the saved index must be within range.
    /// </summary>
    void Awake()
    {
        if (p_instance == null)
        {
            p_instance = this;
        }
        else if (p_instance != this)
        {
            // A duplicate destroys its GameObject, but the rest of Awake still runs for it in this
            // frame.
            Destroy(gameObject);
        }

        objList = new List<Object>();
        currentItem = new List<GameObject>();
        
        for(int i = 0; i < objSpaceship.Count; i++)
        {
            objList.Add(objSpaceship[i]);
        }
        for(int i = 0; i < currentSpaceship.Count; i++)
        {
            currentItem.Add(currentSpaceship[i]);
        }
        activeSpaceshipIndex = SaveManager.Instance.state.activeSpaceship;
        activeTrailIndex = SaveManager.Instance.state.activeTrail;
        activeRocketIndex = SaveManager.Instance.state.activeRocket;
        _index = SaveManager.Instance.state.activeSpaceship;
        // Shows the equipped spaceship before the first Update; ObjectPreview then also enables
        // its preview item, because currentName is still "spaceship".
        objList[_index]._object.SetActive(true);
        ObjectPreview(true);
    }
    /// <summary>
    /// Each frame applies at most one pending category switch per flag, and only while no rotation
    /// is running. While a rotation runs, it advances the rotation by one step.
    /// </summary>
    void Update()
    {
        if(isSpaceship && isRotating == false)
        {
            currentName = "spaceship";
            CategorieSelection(objSpaceship, currentSpaceship);
            isSpaceship = false;
        }
        if(isTrail && isRotating == false)
        {
            currentName = "trail";
            CategorieSelection(objTrail, currentTrail);
            isTrail = false;
        }
        if(isRocket && isRotating == false)
        {
            currentName = "rocket";
            CategorieSelection(objRocket, currentRocket);
            isRocket = false;
        }
        if(isRotating == true)
        {
            LevelRotation();
        }
    }
    /// <summary>
    /// Switches the working lists to the given category. Outside the start-up path it hides every
    /// object from the old category, copies in the new lists, resets _index to that category's
    /// saved item, and refreshes the preview, colours and button label.
    /// </summary>
    void CategorieSelection(List<Object> objList2, List<GameObject> currentlist)
    {
        // On the first Update the lists from Awake are already filled, so only the labels and the
        // "selected" marker are refreshed. SetObject returns early here because the saved index
        // equals the active one.
        if(isStart == true)
        {
            OnObjectSelect(_index);
            
            objList[_index]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            SetObject(_index);
            isStart = false;
        }
        else
        {
            // Objects are hidden before the lists are cleared, because after Clear the old
            // references can no longer be reached.
            for(int i = 0; i < objList.Count; i++)
            {
                objList[i]._object.SetActive(false);
            }
            for(int i = 0; i < currentItem.Count; i++)
            {
                currentItem[i].SetActive(false);
            }
            objList.Clear();
            currentItem.Clear();
            // currentName was already set by Update, so this picks the saved index of the category
            // being entered.
            if(currentName == "spaceship")
            {
                _index = SaveManager.Instance.state.activeSpaceship;
            }
            else if(currentName == "trail")
            {
                _index = SaveManager.Instance.state.activeTrail;
            }
            else{
                _index = SaveManager.Instance.state.activeRocket;
            }
            for(int i = 0; i < objList2.Count; i++)
            {
                objList.Add(objList2[i]);
            }
            for(int i = 0; i < currentlist.Count; i++)
            {
                currentItem.Add(currentlist[i]);
            }
            // ObjectPreview must run before ChangeColor, because in the trail category ChangeColor
            // reads the firstTrail and secondTrail objects that ObjectPreview sets.
            objList[_index]._object.SetActive(true);
            ObjectPreview(true);
            OnObjectSelect(_index);
            ChangeColor();
        }
    }
    /// <summary>
    /// Runs one frame of a browse step. The current item turns away at 170 degrees per second until
    /// its y angle reaches 90. After that, the item is hidden once and the neighbour is shown at
    /// the same angle. The neighbour then turns back 3 degrees per frame until its whole-degree
    /// angle is 5 or less, which releases the locks.
    /// </summary>
    void LevelRotation()
    {
        if(buttonRight)
        {
            // Rotation is scaled by frame time here, so it takes about 0.53 s to get from 0 to 90
            // degrees.
            if(isRotatingOut) { objList[_index]._object.transform.Rotate(0,Time.deltaTime*170, 0); }

            // After the first swap, isRotatingIn keeps this branch active even though the new
            // item's angle then drops below 90.
            if(objList[_index]._object.transform.eulerAngles.y >= 90 || isRotatingIn)
            {
                if(isCreated == false)
                {
                    objList[_index]._object.SetActive(false);
                    ObjectPreview(false);
                    
                    // Wraps forward: with 4 items and _index 3, the next index is 0.
                    if(_index+1 == objList.Count)
                    {
                        _index = 0;
                        objList[_index]._object.SetActive(true);
                        // The incoming item takes over the outgoing item's angle, so the turn
                        // continues without a jump.
                        objList[_index]._object.transform.localRotation = objList[objList.Count-1]._object.transform.localRotation;
                        ObjectPreview(true);
                        ChangeColor();

                        // Resets the outgoing item to 0 degrees, so it faces front the next time
                        // it is shown.
                        objList[objList.Count-1]._object.transform.localRotation = Quaternion.Euler(0,0,0);
                        isCreated = true;
                        OnObjectSelect(_index);
                    }
                    else{
                        _index = _index + 1;
                        objList[_index]._object.SetActive(true);
                        objList[_index]._object.transform.localRotation = objList[_index-1]._object.transform.localRotation;
                        ObjectPreview(true);
                        ChangeColor();

                        objList[_index-1]._object.transform.localRotation = Quaternion.Euler(0,0,0);
                        isCreated = true;
                        OnObjectSelect(_index);
                    }
                }
                isRotatingOut = false;
                isRotatingIn = true;

                // This step is a fixed 3 degrees per frame, so the turn-in speed depends on frame
                // rate. From 90 degrees it takes about 29 frames to reach 5.
                objList[_index]._object.transform.Rotate(0,-3,0);
                // The cast truncates, so an angle of 5.9 counts as 5 and ends the rotation.
                if((int)objList[_index]._object.transform.eulerAngles.y <= 5)
                {
                    isRotatingIn = false;
                    isRotating = false;
                    isCreated = false;
                    buttonRight = false;
                }
            }
        }
        if(buttonLeft)
        {
            if(isRotatingOut) { objList[_index]._object.transform.Rotate(0,Time.deltaTime*170, 0); }

            if(objList[_index]._object.transform.eulerAngles.y >= 90 || isRotatingIn)
            {
                if(isCreated == false)
                {
                    objList[_index]._object.SetActive(false);
                    ObjectPreview(false);
                    
                    // Wraps backward: from index 0 with 4 items, the next index is 3.
                    if(_index == 0)
                    {
                        _index = objList.Count-1;
                        objList[_index]._object.SetActive(true);
                        objList[_index]._object.transform.localRotation = objList[0]._object.transform.localRotation;
                        ObjectPreview(true);
                        ChangeColor();

                        objList[0]._object.transform.localRotation = Quaternion.Euler(0,0,0);
                        isCreated = true;
                        OnObjectSelect(_index);
                    }
                    else{
                        _index = _index - 1;
                        objList[_index]._object.SetActive(true);
                        objList[_index]._object.transform.localRotation = objList[_index+1]._object.transform.localRotation;
                        ObjectPreview(true);
                        ChangeColor();

                        objList[_index+1]._object.transform.localRotation = Quaternion.Euler(0,0,0);
                        isCreated = true;
                        OnObjectSelect(_index);
                    }
                }
                isRotatingOut = false;
                isRotatingIn = true;
                
                objList[_index]._object.transform.Rotate(0,-3,0);
                if((int)objList[_index]._object.transform.eulerAngles.y <= 5)
                {
                    isRotatingIn = false;
                    isRotating = false;
                    isCreated = false;
                    buttonLeft = false;
                }
            }
        }
    }
    /// <summary>
    /// Starts a browse step; Update calls LevelRotation each frame from now until the rotation
    /// finishes.
    /// </summary>
    void LevelCondition()
    {
        isRotating = true;
        isRotatingOut = true;
    }
    public void RightClick()
    {
        // Ignores the click if a rotation in either direction is still running.
        if(!buttonLeft && !buttonRight){
            AudioSource.PlayClipAtPoint(soundInterface, Camera.main.transform.position);
            buttonRight = true;  
            LevelCondition();
        }
    }
    public void LeftClick()
    {
        if(!buttonLeft && !buttonRight){
            AudioSource.PlayClipAtPoint(soundInterface, Camera.main.transform.position);
            buttonLeft = true;
            LevelCondition();
        }
    }
    // Switch Categorie
    public void SpaceshipClick()
    {
        // Clicking the category that is already active does nothing. Otherwise the switch only
        // happens when no rotation is running.
        if(currentName == "spaceship"){
            return;
        }else{
            if(!buttonLeft && !buttonRight){
                isSpaceship = true;
                isTrail = false;
                isRocket = false;

                // These steps run while currentName still names the old category. The real list
                // swap happens later in Update through CategorieSelection.
                _MGR_Purchase.Instance.SpaceshipShop();
                
                ObjectPreview(false);
                OnObjectSelect(SaveManager.Instance.state.activeSpaceship);
                objSpaceship[SaveManager.Instance.state.activeSpaceship]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            }
        }        
    }
    public void TrailClick()
    {
        if(currentName == "trail"){
            return;
        }else{
            if(!buttonLeft && !buttonRight){
                isSpaceship = false;
                isTrail = true;
                isRocket = false;

                _MGR_Purchase.Instance.TrailShop();
                
                ObjectPreview(false);
                OnObjectSelect(SaveManager.Instance.state.activeTrail);
                objTrail[SaveManager.Instance.state.activeTrail]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            }
        }        
    }
    public void RocketClick()
    {
        if(currentName == "rocket"){
            return;
        }else{
            if(!buttonLeft && !buttonRight){
                isSpaceship = false;
                isTrail = false;
                isRocket = true;

                _MGR_Purchase.Instance.RocketShop();
                
                ObjectPreview(false);
                OnObjectSelect(SaveManager.Instance.state.activeRocket);
                objRocket[SaveManager.Instance.state.activeRocket]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            }
        }        
    }
    // End Categorie

    void SetObject(int index)
    {
        // Equips the item at index in the active category. It returns early if that item is
        // already equipped, so the sound, save and marker toggle only happen on a real change.
        if((activeSpaceshipIndex == index && currentName == "spaceship")
        || (activeTrailIndex == index && currentName == "trail")
        || (activeRocketIndex == index && currentName == "rocket"))
        {
            return;
        }
        if(currentName == "spaceship")
        {
            // The "selected" marker under the "Price" child is turned on for the new item and off
            // for the previous one.
            objSpaceship[index]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            objSpaceship[activeSpaceshipIndex]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(false);

            activeSpaceshipIndex = index;
            SaveManager.Instance.state.activeSpaceship = index;

            AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
        }
        if(currentName == "trail")
        {
            objTrail[index]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            objTrail[activeTrailIndex]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(false);

            activeTrailIndex = index;
            SaveManager.Instance.state.activeTrail = index;

            AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
        }
        if(currentName == "rocket")
        {
            objRocket[index]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(true);
            objRocket[activeRocketIndex]._object.gameObject.transform.Find("Price").gameObject.transform.Find("selected").gameObject.SetActive(false);

            activeRocketIndex = index;
            SaveManager.Instance.state.activeRocket = index;

            AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
        }
        // Persists the new equipped index, then updates the button label to match.
        SaveManager.Instance.Save();
        objectBuySetText.text = "CURRENT";
    }
    /// <summary>
    /// Sets the button label for the shown item: "BUY" if it is not owned, "CURRENT" if it is the
    /// equipped item of the active category, otherwise "SELECT".
    /// </summary>
    private void OnObjectSelect(int index)
    {
        if (SaveManager.Instance.IsObjectOwned(index, currentName))
        {
            if((activeSpaceshipIndex == index && currentName == "spaceship")
            || (activeTrailIndex == index && currentName == "trail")
            || (activeRocketIndex == index && currentName == "rocket")){
                objectBuySetText.text = "CURRENT";
            }else{
                objectBuySetText.text = "SELECT";
            }
        }
        else
        {
            objectBuySetText.text = "BUY";
        }
    }
    /// <summary>
    /// Handler for the action button. An owned item is simply equipped. Otherwise a purchase is
    /// attempted with that entry's prices and level, and only a successful purchase equips the item
    /// and refreshes the player information shown by _MGR_Purchase.
    /// </summary>
    public void OnObjectBuySet()
    {
        if (SaveManager.Instance.IsObjectOwned(_index, currentName))
        {
            SetObject(_index);
        }
        else
        {
            if(currentName == "spaceship")
            {
                if (SaveManager.Instance.BuyObject(_index, objSpaceship[_index]._priceJeton, objSpaceship[_index]._priceGemme, objSpaceship[_index]._levelRequired, currentName))
                {
                    SetObject(_index);
                    _MGR_Purchase.Instance.PlayerInformations();
                }
                else
                {
                    Debug.Log("Pas assez d'argent!");
                }
            }
            if(currentName == "trail")
            {
                if (SaveManager.Instance.BuyObject(_index, objTrail[_index]._priceJeton, objTrail[_index]._priceGemme, objTrail[_index]._levelRequired, currentName))
                {
                    SetObject(_index);
                    _MGR_Purchase.Instance.PlayerInformations();
                }
                else
                {
                    Debug.Log("Pas assez d'argent!");
                }
            }
            if(currentName == "rocket")
            {
                if (SaveManager.Instance.BuyObject(_index, objRocket[_index]._priceJeton, objRocket[_index]._priceGemme, objRocket[_index]._levelRequired, currentName))
                {
                    SetObject(_index);
                    _MGR_Purchase.Instance.PlayerInformations();
                }
                else
                {
                    Debug.Log("Pas assez d'argent!");
                }
            }
        }
    }
    // Object Preview.
    public void ObjectPreview(bool condition)
    {
        // The trail and rocket previews are shown on the preview object at the saved spaceship
        // index, not at _index. In the trail category, the trail effects on that object are chosen
        // by _index.
        if(currentName == "trail" && condition == true){
            if(!currentItem[SaveManager.Instance.state.activeSpaceship].activeSelf)
            { currentItem[SaveManager.Instance.state.activeSpaceship].SetActive(condition); }
            
            for(int i = 0; i <= objTrail.Count-1; i++){
                // String concatenation runs left to right, so for i = 2 the two child names are
                // "TrailEffect2" and "TrailEffect22". The preview object therefore needs a pair of
                // such children for every trail entry.
                currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("TrailEffect"+i).gameObject.SetActive(false);
                currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("TrailEffect"+i+i).gameObject.SetActive(false);
            }

            int index = _index;
            // Enables only the pair that belongs to the shown trail, after the loop above has
            // turned off all pairs.
            firstTrail = currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("TrailEffect"+index).gameObject;
            firstTrail.SetActive(true);
            secondTrail = currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("TrailEffect"+index+index).gameObject;
            secondTrail.SetActive(true);
            
            ChangeColor();
        }
        else if(currentName == "trail" && condition == false){
            // In the trail and rocket categories a false request hides nothing, so the preview
            // object stays visible while browsing.
            return;
        }
        else if(currentName == "rocket" && condition == true){
            if(!currentItem[SaveManager.Instance.state.activeSpaceship].activeSelf)
            { currentItem[SaveManager.Instance.state.activeSpaceship].SetActive(condition); }
        }
        else if(currentName == "rocket" && condition == false){
            return;
        }
        else{
            // In the spaceship category the preview follows _index directly.
            currentItem[_index].SetActive(condition);
        }
    }
    /// <summary>
    /// Applies the saved colour choices from PlayerSetup to the preview. The spaceship sprite is
    /// always recoloured, and the trail particles or rocket sprite are recoloured in their own
    /// categories.
    /// </summary>
    public void ChangeColor()
    {
        if(currentName == "spaceship"){
            GameObject color = currentItem[_index].gameObject.transform.Find("color").gameObject;
            color.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorSpaceship[SaveManager.Instance.state.activeSpaceshipColor];
        }
        if(currentName == "trail"){
            GameObject color = currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("color").gameObject;
            color.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorSpaceship[SaveManager.Instance.state.activeSpaceshipColor];

            // The colour-over-lifetime module is a struct, but setting its colour property applies
            // the change to the particle system itself.
            var firstTrailColor = firstTrail.GetComponent<ParticleSystem>().colorOverLifetime;
            var secondTrailColor = secondTrail.GetComponent<ParticleSystem>().colorOverLifetime;
            
            firstTrailColor.color = PlayerSetup.Instance.colorTrail[SaveManager.Instance.state.activeTrailColor];
            secondTrailColor.color = PlayerSetup.Instance.colorTrail[SaveManager.Instance.state.activeTrailColor];
        }
        if(currentName == "rocket"){
            GameObject color = currentItem[SaveManager.Instance.state.activeSpaceship].gameObject.transform.Find("color").gameObject;
            color.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorSpaceship[SaveManager.Instance.state.activeSpaceshipColor];

            // The rocket sprite is chosen by _index, so rockets must line up with objRocket.
            rockets[_index].gameObject.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorRocket[SaveManager.Instance.state.activeRocketColor];
        }
    }
    /// <summary>
    /// Loads the scene by name, so a scene called "Menu" must be included in the build settings.
    /// </summary>
    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }
    
}
