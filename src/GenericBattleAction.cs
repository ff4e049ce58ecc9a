/*
 * Base battle action. SpellAction does nothing here, and ToString returns whatever message a
 * subclass last set.
 */
using UnityEngine;

public class GenericBattleAction : ScriptableObject
{
	public string name;
	public string description;

	protected string message = "Undefined Battle Action Message";

	public GenericBattleAction()
	{
	}

	public virtual void SpellAction(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{

	}

	public override string ToString()
	{
		return message;
	}
}
