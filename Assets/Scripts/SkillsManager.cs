/*
 * Holds the fourteen skill components found on the singleton's own GameObject, so other scripts
 * can reach any skill through one instance. The references are filled in Start, so they are null
 * until Start has run. Components missing from the object stay null.
 */
using UnityEngine;

public class SkillsManager : Singleton<SkillsManager>
{
    public OrangeExplosion OrangeExplosion { get; private set; }
    public SwordSpin SwordSpin { get; private set; }
    public FlameDash FlameDash { get; private set; }
    public Salvo Salvo { get; private set; }
    public Trap Trap { get; private set; }
    public Snipe Snipe { get; private set; }
    public Vortex Vortex { get; private set; }
    public Storm Storm { get; private set; }
    public StormStep StormStep { get; private set; }
    public ChainDash ChainDash { get; private set; }
    public VampiricCurse VampiricCurse { get; private set; }
    public BloodMist BloodMist { get; private set; }
    public SecondChance SecondChance { get; private set; }
    public Berserk Berserk { get; private set; }

    /// <summary>
    /// Calls only the Singleton setup, which has to run before other scripts read Instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        OrangeExplosion = GetComponent<OrangeExplosion>();
        SwordSpin = GetComponent<SwordSpin>();
        FlameDash = GetComponent<FlameDash>();
        Salvo = GetComponent<Salvo>();
        Trap = GetComponent<Trap>();
        Snipe = GetComponent<Snipe>();
        Vortex = GetComponent<Vortex>();
        Storm = GetComponent<Storm>();
        StormStep = GetComponent<StormStep>();
        ChainDash = GetComponent<ChainDash>();
        VampiricCurse = GetComponent<VampiricCurse>();
        BloodMist = GetComponent<BloodMist>();
        SecondChance = GetComponent<SecondChance>();
        Berserk = GetComponent<Berserk>();
    }
}
