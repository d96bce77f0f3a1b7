/*
 * Contract for a skill that reports whether it can currently be used.
 */
using UnityEngine;

public interface ISkill
{
    bool CanUseSkill();
}
