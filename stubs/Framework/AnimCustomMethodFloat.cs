// Replacement for the UI/app framework's AnimCustomMethodFloat delegate (stand-in): receives each frame's value of AnimSystem.CustomMethodToFloat.
public delegate void AnimCustomMethodFloat(float value);
