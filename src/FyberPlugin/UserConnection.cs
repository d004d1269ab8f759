/*
 * Two connection types that a Fyber user profile can carry.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserConnection
    {
        wifi,
        three_g
    }
}
