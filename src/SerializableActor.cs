/*
 * Plain serializable actor record that SaveLoad writes inside the team and template arrays.
 */
using System;

[Serializable]
public class SerializableActor
{
    public string name;
    public bool enhancedActor;
    
    public int level;
    public int health;
    public int maxHealth;
    public int attack;
}
