/*
 * Static registry that builds the game's shared services once, in the static constructor, and
 * exposes them through properties only it can set. Update and LateUpdate pass each call on to
 * subscribers of OnUpdate and OnLateUpdate. Something outside must call them every frame, or the
 * gesture service never updates. The Version service is instead created on first request and
 * cached.
 */
using System;
using MeldeTroLib;
using MeldeTroLib.Text;

public static class DIContainer
{
    public delegate void OnUpdateHandler();

    public static event OnUpdateHandler OnUpdate;
    public static event OnUpdateHandler OnLateUpdate;

    public static LocaConfig LocaConfig { get; private set; }
    public static IMultitouchGestureService MultitouchGestureService { get; private set; }
    public static RayCastService RayCaster { get; private set; }
    public static PlayerPrefsService PlayerPrefs { get; private set; }
    public static ObjectHandlerService ObjectHandler { get; private set; }
    public static AudioService AudioManager { get; private set; }
    public static TransitionService TransitionManager { get; private set; }
    public static PersistanceService PersistanceManager { get; private set; }
    public static IFullVersionVerificationManager FullVersionVerificationManager { get; private set; }

    private static Version m_version = null;

    static DIContainer()
    {
        MultitouchGestureService = new MultitouchGestureService();
        // Removing before adding means the handler can never end up subscribed twice.
        OnUpdate -= MultitouchGestureService.Update;
        OnUpdate += MultitouchGestureService.Update;

        LocaConfig = new LocaConfig();
        RayCaster = new RayCastService();
        PlayerPrefs = new PlayerPrefsService();
        ObjectHandler = new ObjectHandlerService();
        AudioManager = AudioService.Init();
        TransitionManager = new TransitionService();
        PersistanceManager = new PersistanceService();
        FullVersionVerificationManager = new FullVersionVerificationManagerStandaloneImpl();
    }

    public static void Update()
    {
        // The event is null when nothing has subscribed, and invoking it then would throw.
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    public static void LateUpdate()
    {
        if (OnLateUpdate != null)
        {
            OnLateUpdate();
        }
    }
    
    public static Version GetVersionService()
    {
        // The assignment inside the conditional makes the first call create and store the
        // instance, so later calls return that same one.
        return m_version == null ? m_version = new Version() : m_version;
    }
}
