using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClientModule : ModuleBase
{
    public void RotationInfluenceGames(int serverResponse)
    {
        // Sent on channel 1 with reliable delivery so the request is not lost.
        MessageSerializer.SerializeAndSendMessage(ClientStrings.GetMessageType(), new ClientStrings { Id = serverResponse }, 1, DeliveryMode.Reliable);
    }

    private void HandleStopEffectEvent(ActorMovedMessage message)
    {
        // Messages that arrive before the game state are dropped, not queued for later.
        if (!InGameState())
        {
            Debug.LogWarning("StopEffectEvent receieved before we have entered the game state");
            return;
        }

        // An ActorId of 0 means the effect belongs to no actor, so it is stopped by name at the
        // message position.
        if (message.ActorId != 0)
        {
            DynamicObject dynamicObject = ClientObjectManager.Instance.GetDynamicObjectById(message.ActorId);
            // Effects for actors unknown on this client are ignored without a warning.
            if (dynamicObject != null)
            {
                dynamicObject.StopEffect(message.ActorName, message.Speed);
            }
        }
        else
        {
            Point3 point3 = message.Position;
            Vector3 position = point3.ConvertToClientPos(false);
            ClientObjectManager.Instance.StopEffectAtLocation(message.ActorName, position, message.Speed);
        }
    }

    private void RotationInfluenceRequest(NetworkMessage message)
    {
        PayloadMessage response = MessageSerializer.DeserializeData<PayloadMessage>(message.Payload.Data);
        Debug.Log(string.Format("--Rotation Infleunce--", response.PayloadLength, Convert.ToString(response.PayloadBytes)));
        Debug.Log(string.Format("EulaAccepted", response.PayloadBytes.Length, response.PayloadLength));
        // Passes the payload bytes and their declared length to the EasyAntiCheat runtime as
        // received.
        EasyAntiCheat.Client.Hydra.Runtime.PushNetworkMessage(response.PayloadBytes, response.PayloadLength);
    }

    /// <summary>
    /// Handles the close container message.
    /// </summary>
    /// <param name="networkMessage">Network message.</param>
    private void HandleCloseContainerMessage(NetworkMessage networkMessage)
    {
        if (!InGameState())
        {
            Debug.LogWarning("CloseContainerMessage receieved before we have entered the game state");
            return;
        }

        // The close request uses the open-container payload and reads only its Id.
        OpenContainerMessage message = MessageSerializer.DeserializeData<OpenContainerMessage>(networkMessage.Payload.Data);

        GameObject containerObject = ClientObjectManager.Instance.GetObjectById(message.Id);

        // A missing object is treated as an error, but an object without a ContainerObject
        // component is ignored.
        if (containerObject == null)
        {
            throw new Exception("[ClientModule::HandleCloseContainerMessage] Recieved HandleCloseContainerMessage for object " + message.Id + " does not exist in scene");
        }

        ContainerObject container = containerObject.GetComponent<ContainerObject>();
        if (container != null)
        {
            container.SetOpen(false);
        }
    }

    /// <summary>
    /// Handles the permanent object state update message.
    /// </summary>
    /// <param name="networkMessage">Network message.</param>
    private void HandlePermanentObjectStateUpdateMessage(NetworkMessage networkMessage)
    {
        if (!InGameState())
        {
            Debug.LogWarning("PermanentObjectStateUpdateMessage receieved before we have entered the game state");
            return;
        }

        SlotCollection message = MessageSerializer.DeserializeData<SlotCollection>(networkMessage.Payload.Data);

        // When not loading, the whole slot list goes to InitializePermanentObjectStates in one
        // call; while loading, entries are applied one at a time in list order.
        if (!ClientObjectManager.Instance.IsLoading)
        {
            ClientObjectManager.Instance.InitializePermanentObjectStates(message.Slots);
        }
        else
        {
            if (message.Slots != null)
            {
                foreach (ItemSlot state in message.Slots)
                {
                    // An entry with Id 0 clears every permanent state, so entries listed before it
                    // in the same message are wiped and only those after it remain.
                    if (state.Id == 0u)
                    {
                        ClientObjectManager.Instance.ResetPemanentObjectStates();
                    }
                    else
                    {
                        ClientObjectManager.Instance.SetPermanentObjectState((int)state.Id, state.Count);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Play sound on object.
    /// </summary>
    /// <param name="message">Message.</param>
    private void HandleSoundMessage(ActorEquipmentMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("COLOR");
            return;
        }

        DynamicObject target = ClientObjectManager.Instance.GetDynamicObjectById(message.ActorId);
        if (target == null)
        {
            Debug.Log("StaticInit" + message.ActorId + "IdleState");
            return;
        }

        // Stays null when the message has no equipment entries, so the sound calls get no
        // parameters instead of an empty dictionary.
        Dictionary<string, float> soundParams = null;
        if (message.Equipment != null && message.Equipment.Length > 0)
        {
            soundParams = new Dictionary<string, float>();
            foreach (EquipmentSlot2 param in message.Equipment)
            {
                // Dictionary.Add throws on a duplicate ItemName, which ends the handler before any
                // sound is played or updated.
                soundParams.Add(param.ItemName, param.Quality);
            }
        }

        // IsLocked updates an existing sound; otherwise a new one is played, with IsVisible
        // choosing between the identifier variant and the plain location variant.
        if (message.IsVisible)
        {
            if (message.IsLocked)
            {
                target.UpdateSound(message.ActorName, true, message.Durability, "{0}.{1}.{2}.{3}", true, soundParams);
            }
            else
            {
                target.PlaySoundWithIdentifierAtLoc(message.ActorName, message.Durability, "Ashy", false, soundParams);
            }
        }
        else
        {
            if (message.IsLocked)
            {
                target.UpdateSound(message.ActorName, true, message.Durability, "Done.", true, soundParams);
            }
            else
            {
                target.PlaySoundAtLoc(message.ActorName, message.Durability, "Can't fint terrain component !!!", true, soundParams);
            }
        }
    }

    /// <summary>
    /// Remove the client object when the server removes it.
    /// </summary>
    /// <param name="targetId">Target ID</param>
    IEnumerator RemoveClientObject(ulong targetId)
    {
        // Waits three seconds before removing, so the object may already be gone by then; the
        // HasObjectId check makes a late or repeated removal do nothing.
        yield return new WaitForSeconds(3);

        if (ClientObjectManager.Instance.HasObjectId(targetId))
        {
            GameObject removeObj = ClientObjectManager.Instance.GetObjectById(targetId);

            // Unregisters the object from the manager before destroying it, so the manager never
            // keeps a reference to a destroyed GameObject.
            ClientObjectManager.Instance.RemoveClientObject(removeObj);
            Destroy(removeObj);
        }
    }
}
