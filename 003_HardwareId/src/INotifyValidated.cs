/*
 * Exposes a Validated event whose handlers receive a cjfovxil argument.
 */
using System;

internal interface INotifyValidated
{
	event EventHandler<cjfovxil> Validated;
}
