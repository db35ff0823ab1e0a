namespace AlsaVel.Network
{
    /// <summary>
    /// Base of the requests of a command; its [DataField] members are the data sent.
    /// </summary>
    public abstract class BaseRequest
    {
    }

    /// <summary>
    /// Base of the responses of a command; its [DataField] members are filled from the data received.
    /// </summary>
    public abstract class BaseResponse
    {
    }
}
