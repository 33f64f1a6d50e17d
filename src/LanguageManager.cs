/*
 * Concrete subclass of the abstract language manager that adds no members of its own.
 */
using UnityEngine;
using nl.DTT.LanguageManager.Managers;

public class LanguageManager : AbstractLanguageManager
{
}
