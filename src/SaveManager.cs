/*
 * Holds the player's SaveState in memory, persists it as encrypted XML under one PlayerPrefs key,
 * and sells items and colours against it. Ownership is kept as bit masks: index n is owned when
 * bit n is set. Each successful purchase deducts currency, sets the bit and saves at once, so the
 * stored value matches after a buy.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public SaveState state;

    public AudioClip soundBuy;
    public AudioClip soundError;

    public static SaveManager Instance { get; set; }

    /// <summary>
    /// Instance is overwritten by whichever copy wakes last, and Load runs here so state is ready
    /// before other scripts' Start.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        Load();
    }

    public void Save()
    {
        PlayerPrefs.SetString("__save", Helper.Encrypt(state.Serialize<SaveState>()));
    }

    public void Load()
    {
        if (PlayerPrefs.HasKey("__save"))
        {
            // Reads back the Serialize-then-Encrypt format written by Save; a corrupted or
            // differently keyed value throws here.
            state = Helper.Decrypt(PlayerPrefs.GetString("__save")).Deserialize<SaveState>();
        }
        else
        {

            state = new SaveState();
            // Writing the default state immediately means the key exists on the next launch.
            Save();
            Debug.Log("No save file found, creating a new one !");
        }

        
    }

    public bool IsColorOwned(int index, string owned)
    {
        // For example, a mask of 5 (binary 101) owns indices 0 and 2; an int shift uses only the
        // low 5 bits of index, so 32 behaves like 0.
        if (owned == "spaceship")
            return (state.spaceshipColorOwned & (1 << index)) != 0;

        else if(owned == "trail")
            return (state.trailColorOwned & (1 << index)) != 0;

        else if(owned == "rocket")
            return (state.rocketColorOwned & (1 << index)) != 0;

        Debug.Log("Mauvaise saisie du nom dans IsColorOwned");
        return false;
    }

    public bool IsObjectOwned(int index, string owned)
    {
        if (owned == "spaceship")
            return (state.SpaceshipOwned & (1 << index)) != 0;

        else if (owned == "trail")
            return (state.TrailOwned & (1 << index)) != 0;

        else if (owned == "rocket")
            return (state.RocketOwned & (1 << index)) != 0;

        Debug.Log("Mauvaise saisie du nom dans IsObjectOwned");
        return false;
    }

    public bool BuyColor(int index, int jetonRequired, int gemmeRequired, int levelRequired, string name)
    {

        // Level is only a threshold and is never deducted; the item must not already be owned.
        if(state.m_Jeton >= jetonRequired && state.m_Gemme >= gemmeRequired && state.m_Level >= levelRequired && !IsColorOwned(index, name))
        {
            state.m_Jeton -= jetonRequired;
            state.m_Gemme -= gemmeRequired;

            if (name == "spaceship")
                UnlockSpaceshipColor(index);

            if (name == "trail")
                UnlockTrailColor(index);

            if (name == "rocket")
                UnlockRocketColor(index);

            Save();
            // The sound plays at the main camera's position, so a camera tagged MainCamera must
            // exist.
            AudioSource.PlayClipAtPoint(soundBuy, Camera.main.transform.position);
            return true;
        }
        AudioSource.PlayClipAtPoint(soundError, Camera.main.transform.position);
        return false;
    }

    public bool BuyObject(int index, int jetonRequired, int gemmeRequired,int levelRequired, string name)
    {

        if (state.m_Jeton >= jetonRequired && state.m_Gemme >= gemmeRequired && state.m_Level >= levelRequired && !IsObjectOwned(index, name))
        {
            state.m_Jeton -= jetonRequired;
            state.m_Gemme -= gemmeRequired;

            if (name == "spaceship")
                UnlockSpaceship(index);

            if (name == "trail")
                UnlockTrail(index);

            if (name == "rocket")
                UnlockRocket(index);

            Save();
            AudioSource.PlayClipAtPoint(soundBuy, Camera.main.transform.position);
            return true;
        }
        AudioSource.PlayClipAtPoint(soundError, Camera.main.transform.position);
        return false;
    }

    public void UnlockSpaceshipColor(int index)
    {
        // OR sets the bit without clearing others, so unlocking an owned index changes nothing.
        state.spaceshipColorOwned |= 1 << index;
    }
    public void UnlockTrailColor(int index)
    {
        state.trailColorOwned |= 1 << index;
    }
    public void UnlockRocketColor(int index)
    {
        state.rocketColorOwned |= 1 << index;
    }

    public void UnlockSpaceship(int index)
    {
        state.SpaceshipOwned |= 1 << index;
    }
    public void UnlockTrail(int index)
    {
        state.TrailOwned |= 1 << index;
    }
    public void UnlockRocket(int index)
    {
        state.RocketOwned |= 1 << index;
    }

    /// <summary>
    /// Only the stored key is removed; the in-memory state keeps its values, and the next Save
    /// writes them back.
    /// </summary>
    public void ResetSave()
    {
        PlayerPrefs.DeleteKey("__save");
    }


}
