using System;
using Basic.StateMachine;

/// <summary>
/// The voice controller as the voice views use it, through VRPresenter.Instance.voiceInterface.
/// </summary>
public interface VoiceControlInterface
{
    /// <summary>
    /// Each voice result: listening start and end, wave level, recognised string or command.
    /// </summary>
    event EventHandler<VoiceInfo> OnHandleVoice;
    event StateMachine<VoiceController.EVoiceState>.StateChanged OnStateChanged;

    void StartOnlineListening();
    void QuitListening();
    void CheckSilence(int seconds);
}
