/*
 * Switches four panels like tabs: each button handler shows one panel and hides the other three by
 * setting RectTransform offsets, and Start opens the farm panel first.
 */
using UnityEngine;

public class TopButtonScript : MonoBehaviour
{
    public GameObject FarmPanel;
    public GameObject EquipPanel;
    public GameObject InventoryPanel;
    public GameObject StorePanel;
    void Start()
    {
        ClickFarmBTN();
    }

    /// <summary>
    /// Each handler sets all four panels, so the result does not depend on which panel was showing
    /// before.
    /// </summary>
    public void ClickFarmBTN(){
        ShowObject(FarmPanel);
        HideObject(EquipPanel);
        HideObject(InventoryPanel);
        HideObject(StorePanel);
    }
    public void ClickEquipBTN(){
        HideObject(FarmPanel);
        ShowObject(EquipPanel);
        HideObject(InventoryPanel);
        HideObject(StorePanel);
    }
    public void ClickInventoryBTN(){
        HideObject(FarmPanel);
        HideObject(EquipPanel);
        ShowObject(InventoryPanel);
        HideObject(StorePanel);
    }
    public void ClickStoreBTN(){
        HideObject(FarmPanel);
        HideObject(EquipPanel);
        HideObject(InventoryPanel);
        ShowObject(StorePanel);
    }

    private void HideObject(GameObject obj){
        // Pushes the top and bottom edges 3000 units up out of view; the objects stay active.
        obj.GetComponent<RectTransform>().offsetMin = new Vector2(0, 3000);
        obj.GetComponent<RectTransform>().offsetMax = new Vector2(0, 3000);
    }
    /// <summary>
    /// The offsets are absolute, so calling Show or Hide twice on the same panel leaves it in the
    /// same place.
    /// </summary>
    private void ShowObject(GameObject obj){
        // Leaves a 138 unit band at the top for the tab buttons.
        obj.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        obj.GetComponent<RectTransform>().offsetMax = new Vector2(0, -138);
    }
}
