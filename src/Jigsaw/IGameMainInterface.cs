namespace Jigsaw
{
    /// <summary>
    /// The game's entry points that AppMain forwards the application's lifecycle to.
    /// </summary>
    public interface IGameMainInterface
    {
        void Init();
        void OnStart();
        void OnPause();
        void OnResume();
    }
}
