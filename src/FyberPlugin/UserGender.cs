/*
 * Gender options for a Fyber user profile: male, female or other.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }
}
