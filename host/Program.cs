using UnityEngine;

// Launch, run a few seconds of frames (AppMain.Start), leave the app and come back, and exit.
Launcher.Launch();
Engine.Run(2.0f);
Engine.ApplicationPause(true);
Engine.Run(0.5f);
Engine.ApplicationPause(false);
Engine.Run(0.5f);
return 0;
