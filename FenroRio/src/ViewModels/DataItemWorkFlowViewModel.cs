/*
 * Web view source kinds, plus workflow modes for stepping forward and back or saving.
 */
namespace FenroRio.ViewModels
{
    public enum WebViewSourceType { Uri, Html }
}

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public enum DataItemWorkFlowMode { NextAndBack, Save }
}
