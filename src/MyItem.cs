/*
 * A chest-like item that opens once, sets its OPEN animation flag and grants a random skill
 * charge, and goes back to closed whenever it is enabled.
 */
using UnityEngine;

public class MyItem : MonoBehaviour
{
    Animator aniController;
    public bool open;

    void Start()
    {
        aniController = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        CloseItem();
    }
 
    public void OpenItem()
    {
        if (open) return;

        aniController.SetBool("OPEN", true);
        open = true;

        GameCore.sharedCore.GetItem();
    }
    public void CloseItem()
    {
        // Returning early when already closed also keeps OnEnable from using aniController before
        // Start has assigned it.
        if (!open) return;

        open = false;
        aniController.SetBool("OPEN", false);
    }
}
