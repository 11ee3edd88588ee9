/*
 * A singleton holder built on BSingleton; its constructor does nothing.
 */
using UnityEngine;

public class SkillManage : BSingleton<SkillManage>
{
    public SkillManage()
    {
    }
}
