/// <summary>
/// Names the analysis stages an audio analysis reports: running, failed, finished.
/// </summary>
public enum AudioAnalysisEvent {
    Analysis,
    AnalysisError,
    AnalysisComplete,
}
