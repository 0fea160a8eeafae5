/*
 * States of a line visualizer: normal, leaving and entering.
 */
namespace TorvoNo
{
    public enum LineVisualizerState
    {
        Normal,
        Leave,
        Enter,
    }
}
