/*
 * Bundles a certificate, its chain and SSL policy errors for an event handler to judge.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class CertificateValidationEventArgs : EventArgs
{
	public X509Certificate Certificate { get; set; }

	public X509Chain Chain { get; set; }

	public SslPolicyErrors PolicyErrors { get; set; }

	/// <summary>
	/// Starts false until a handler sets it.
	/// </summary>
	public bool Accepted { get; set; }
}
