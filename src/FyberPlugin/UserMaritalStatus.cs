/*
 * Relationship statuses that a Fyber user profile can carry.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }
}
