using UnityEngine;
using Telsafen.Kepler.Client.Storage;

/// <summary>
/// Recolours its meshes to the owner's colour in Start and again after being re-parented by
/// SetParentOnClient; the parent must carry a Tower component.
/// </summary>
public class TowerModel : Photon.PunBehaviour {

    // Массив рендереров моделей башен.
    [SerializeField]
    private MeshRenderer[] meshTower;

    // Цвет башни
    [SerializeField]
    private Color colorTower;

    // Стартовая ли башня. 
    [SerializeField]
    private bool isStartTower;

    // Модель флага для стартовой башни
    [SerializeField]
    private GameObject flagTower;

    private void Start()
    {
        gameObject.name = "towerModel";
        // The parent Tower keeps a reference to this model, so Start must run after the model is
        // placed under its slot.
        transform.parent.GetComponent<Tower>().towerModel = gameObject;

        // Задаем цвет башни.
        colorTower = GameplayStorage.PlayerColor[transform.parent.GetComponent<Tower>().OwnerId];
        for (int i = 0; i < meshTower.Length; i++)
        {
            meshTower[i].material.color = colorTower;
        }

        if (flagTower != null)
        {
            float rotationFlag = 0f;
            // Quaternion y taken with the sign of w, not an Euler angle: about 0.707 is a turn of
            // 90 degrees, -0.707 is -90, and 1 or -1 is 180; any other facing leaves the flag at 0.
            float y = transform.parent.rotation.w < 0 ? -transform.parent.rotation.y : transform.parent.rotation.y;
            if (y == 0)
            {
                rotationFlag = 0f;
            } 
            else if (y > 0.65f && y < 0.75f)
            {
                rotationFlag = -90f;
            }
            else if (y < -0.65f && y > -0.75f)
            {
                rotationFlag = 90f;
            }
            else if (y == 1.0f || y == -1.0f)
            {
                rotationFlag = -180f;
            }
            flagTower.transform.localRotation = Quaternion.AngleAxis(rotationFlag, Vector3.up);
        }
    }

    /// Задает родительский объект башни у остальных игроков.
    /// <param name="parentId">ID родительского объекта.</param>
    [PunRPC]
    private void SetParentOnClient(int parentId)
    {
        // Fails if no PhotonView with this ID exists on the receiving client yet.
        GameObject towerSlot = PhotonView.Find(parentId).gameObject;
        transform.parent = towerSlot.transform;

        // colorTower still holds the serialized colour here, because Start has not run on this
        // client yet.
        for (int i = 0; i < meshTower.Length; i++)
        {
            meshTower[i].material.color = colorTower;
        }

        // Синхронизация плохо работает с дочерними объектами, поэтому меняется цвет по задержке
        Invoke("SwitchColor", 0.25f);
    }

    /// <summary>
    /// Reads the owner from the new parent, so it only works after SetParentOnClient has set the
    /// parent.
    /// </summary>
    private void SwitchColor()
    {
        for (int i = 0; i < meshTower.Length; i++)
        {
            meshTower[i].material.color = GameplayStorage.PlayerColor[transform.parent.GetComponent<Tower>().OwnerId];
        }
    }
}
