/*
 * Re-parents this networked object on each client under the object whose network id is synced in
 * parentNetId.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SetParentOnClient : NetworkBehaviour {

    [SyncVar] public NetworkInstanceId parentNetId;

    public override void OnStartClient()
    {
        GameObject parent = ClientScene.FindLocalObject(parentNetId);
        transform.SetParent(parent.transform);
    }
}
