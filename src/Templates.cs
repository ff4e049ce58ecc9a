/*
 * Component holding inspector-assigned actor arrays for players, monsters and bosses.
 */
using UnityEngine;

public class Templates : MonoBehaviour
{
    public Actor[] playerTemplate;
    public Actor[] monsterTemplate;
    public Actor[] bossTemplate;
}
