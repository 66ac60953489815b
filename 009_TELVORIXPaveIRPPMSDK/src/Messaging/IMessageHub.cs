using System;

namespace TELVORIX.PaveIR.PPM.SDK.Messaging {
  /// <summary>
  /// Publish and subscribe by message type.
  /// </summary>
  public interface IMessageHub {
    /// <summary>
    /// Publish messages of a given type
    /// </summary>
    /// <typeparam name="T">Message type</typeparam>
    /// <param name="message">Message</param>
    void PublishMessage<T>(T message);

    /// <summary>
    /// Register to messages of a given type
    /// </summary>
    /// <typeparam name="T">Message type</typeparam>
    /// <param name="handle">Message handler callback method</param>
    /// <returns>Handler identifier to unregister later on</returns>
    Guid RegisterMessageHandler<T>(Action<T> handle);

    /// <summary>
    /// Unregister from messages
    /// </summary>
    /// <param name="handle">Message handler identifier</param>
    void UnregisterMessageHandler(Guid handle);
  }
}
