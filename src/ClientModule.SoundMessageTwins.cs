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
