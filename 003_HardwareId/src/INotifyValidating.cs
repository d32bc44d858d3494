/*
 * Exposes a Validating event whose handlers receive a cjfovxik argument.
 */
using System;

internal interface INotifyValidating
{
	event EventHandler<cjfovxik> Validating;
}
