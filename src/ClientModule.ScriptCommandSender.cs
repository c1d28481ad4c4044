/*
 * Gives ClientModule's private nested ScriptCommandSender a public field holding a
 * ContextMenuItemsMessage.
 */
using System;
using ShardsXML;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Activator = System.Activator;
using Type = System.Type;

public partial class ClientModule : ModuleBase {
    private sealed partial class ScriptCommandSender {
        /// <summary>
        /// Public and assignable, so any code inside ClientModule can replace this message.
        /// </summary>
        public ContextMenuItemsMessage Target;
    }
}
