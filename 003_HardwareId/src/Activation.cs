/*
 * Holds one activation's id, activation time, index, count and status, each exposed only through a
 * read-only property.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class Activation
{
	private string id;

	private Timestamp activatedAt;

	private int index;

	private int count;

	private xcjfowhz status;

	public string Id => id;

	public Timestamp ActivatedAt => activatedAt;

	public int Index => index;

	public int Count => count;

	public xcjfowhz Status => status;
}
