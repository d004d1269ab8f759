/*
 * Education levels for a Fyber user profile, from none up to doctorate, with other first.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserEducation
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }
}
