/*
 * Coroutine that waits one second, then, only if a login client exists, calls
 * ShutdownMessageProcessor for "ClientToLogin" and clears that client before passing ConnectTarget
 * to StartMultiplayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using ShardsXML;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ApplicationController : GameObjectSingleton<ApplicationController>
{
	public IEnumerator DelayedMultiplayerStart(string ConnectTarget)
	{
		yield return new WaitForSeconds(1f);
		if (this.loginClient != null)
		{
			this.messageProcessor.ShutdownMessageProcessor("ClientToLogin");
			// Nulling the field means a later run of this coroutine skips the shutdown call.
			this.loginClient = null;
		}
		this.StartMultiplayer(ConnectTarget);
		yield break;
	}

}
