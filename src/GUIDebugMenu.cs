/*
 * Builds the debug panel on Awake by loading two prefabs from Resources and parenting them under
 * the object's first child. The toggle drives the game manager's infinite revive and the button
 * deletes the save archive. Each prefab is created only when its field is still unset.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIDebugMenu : MonoBehaviour
{
    Toggle _infiniteRevive;
    Button _deleteArchive;

    void Awake()
    {
        if(!_infiniteRevive)
        {
            // The parent is child 0, so the object needs at least one child, and the named prefab
            // must be under a Resources folder for Load to find it.
            GameObject infiniteReviveObj = Instantiate(Resources.Load("InfiniteRevive"), this.transform.GetChild(0).transform) as GameObject;
            _infiniteRevive = infiniteReviveObj.GetComponent<Toggle>();
            _infiniteRevive.onValueChanged.AddListener(GameManager.Instance.InfiniteRevive);
        }
        if(!_deleteArchive)
        {
            GameObject deleteArchiveObj = Instantiate(Resources.Load("DeleteArchive"), this.transform.GetChild(0).transform) as GameObject;
            _deleteArchive = deleteArchiveObj.GetComponent<Button>();
            _deleteArchive.onClick.AddListener(GameManager.Instance.DeleteArchive);
        }
    }
}
