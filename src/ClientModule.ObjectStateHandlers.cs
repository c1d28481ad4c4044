/*
 * Applies server messages to client-side object state: stopping effects on an actor or at a world
 * position, closing containers, and updating permanent object states. Each handler first checks
 * InGameState and, outside the game state, logs a warning and drops the message, so nothing is
 * queued for later replay. All object lookups and state changes go through the shared
 * ClientObjectManager instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClientModule : ModuleBase
{
    private void HandleStopEffectEvent(ActorMovedMessage message)
    {
        if (!InGameState())
        {
            Debug.LogWarning("StopEffectEvent receieved before we have entered the game state");
            return;
        }

        // An ActorId of zero means no actor is targeted, so the effect is stopped at the message
        // position instead; ActorName is passed as the effect name in both branches.
        if (message.ActorId != 0)
        {
            DynamicObject dynamicObject = ClientObjectManager.Instance.GetDynamicObjectById(message.ActorId);
            // An unknown actor id is skipped silently.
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

        OpenContainerMessage message = MessageSerializer.DeserializeData<OpenContainerMessage>(networkMessage.Payload.Data);

        GameObject containerObject = ClientObjectManager.Instance.GetObjectById(message.Id);

        // A missing object is an error and throws, while an object without a ContainerObject
        // component is silently ignored below.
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

        // Outside loading, the whole slot list is handed over at once; during loading, slots are
        // applied one at a time in message order.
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
                    // An Id of zero resets all states, so any slots after it in the same message
                    // are applied on top of the reset.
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

}
