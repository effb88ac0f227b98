// Stand-in for the FDT 1.2 frame interfaces (interop library Jigfdt.Fdt100): only the members
// that the screen and the address table call. The stand-in frame in Hosts/ implements them.
namespace Jigfdt.Fdt100
{
    /// <summary>The frame application that holds the DTMs.</summary>
    public interface IFdtContainer
    {
    }

    /// <summary>The frame's view of the device topology.</summary>
    public interface IFdtTopology
    {
        /// <summary>The children under a channel, as &lt;DtmSystemTag systemTag="…"/&gt; elements.</summary>
        string GetChildNodes(string systemTag, string channelPath);

        IDtm GetDtmForSystemTag(string systemTag);

        bool ReleaseDtmForSystemTag(string systemTag);
    }

    /// <summary>A device DTM.</summary>
    public interface IDtm
    {
    }

    /// <summary>Access to a DTM's parameter document.</summary>
    public interface IDtmParameter
    {
        string GetParameters(string parameterPath);
    }

    /// <summary>Events that a DTM raises towards the frame.</summary>
    public interface IDtmEvents
    {
        void OnErrorMessage(string systemTag, string message);
    }
}
