/*
 * With multipleTriggers set, calls every attached TriggerAction's Remove trigger and the piece
 * stays. Otherwise it removes the piece, passing 1f.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerPoint : ModelPiece
{
	public List<ModelPiece> specificModelsTriggerOnly;
	public bool multipleTriggers;
	
	public void FireTrigger()
	{
		if(multipleTriggers)
		{
			TriggerAction[] actions = GetComponents<TriggerAction>();
			foreach(TriggerAction ta in actions)
			{
				ta.TriggerRemoveAction();
			}
		}
		else
		{
			RemovePiece(1f);
		}
	}
}
