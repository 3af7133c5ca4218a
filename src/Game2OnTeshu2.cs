/*
 * Declares an ActionItem subclass that adds no members of its own.
 */
using UnityEngine;

public class Game2OnTeshu2 : ActionItem
{


}
