/*
 * Analytics event type with no members of its own beyond CustomEvent.
 */
using UnityEngine;

public class OpenGameEvent : CustomEvent
{
    
}
