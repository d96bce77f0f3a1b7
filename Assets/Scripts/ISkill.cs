/// <summary>
/// Contract for skills that report, as a bool, whether they can be used.
/// </summary>
public interface ISkill
{
    bool CanUseSkill();
}
