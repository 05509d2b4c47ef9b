/*
 * Exposes GameControllerSingleton through the generic Singleton base, adding no members.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton>
{

}
