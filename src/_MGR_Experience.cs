/*
 * Tracks player level and experience in the save data. GainExp reloads the saved values, adds the
 * gain, levels up as often as the total allows, and writes everything back with Save.
 */
using UnityEngine;

public class _MGR_Experience : MonoBehaviour
{
    private static _MGR_Experience p_instance = null;
    public static _MGR_Experience Instance
    {
        get { return p_instance; }
    }

    public int vLevel = SaveManager.Instance.state.m_Level;
    public int vCurrExp = SaveManager.Instance.state.m_CurrentExp;
    public int vExpBase = 10;
    public int vExpLeft = SaveManager.Instance.state.m_LeftExp;
    public float vExpMod = 1.15f;

    private void Awake()
    {
        if (p_instance == null)
        {
            p_instance = this;
        }
        else if (p_instance != this)
        {
            Destroy(gameObject);
        }
    }
    public void GainExp(int e)
    {
        vExpLeft = SaveManager.Instance.state.m_LeftExp;
        vCurrExp = SaveManager.Instance.state.m_CurrentExp;
        vLevel = SaveManager.Instance.state.m_Level;

        vCurrExp += e;
        // Carry-over can span several levels. For example, at level 1 with 8 of 12, gaining 10
        // gives 18; LvlUp then leaves 6 at level 2 with floor(10 × 1.15²) = 13 needed, and the
        // loop stops.
        while (vCurrExp >= vExpLeft)
        {
            LvlUp();
        }
        float ratio = (vCurrExp * 1.0F) / (vExpLeft);

        

        SaveManager.Instance.state.m_Level = vLevel;
        SaveManager.Instance.state.m_CurrentExp = vCurrExp;
        SaveManager.Instance.state.m_LeftExp = vExpLeft;
        SaveManager.Instance.Save();
    }

    void LvlUp()
    {
        vCurrExp -= vExpLeft;
        
        vLevel++;
        float k = Mathf.Pow(vExpMod,vLevel);
        vExpLeft = (int)Mathf.Floor(vExpBase*(k));
    }
}
