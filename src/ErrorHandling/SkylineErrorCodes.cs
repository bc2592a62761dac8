using System.Net;

namespace NationalInstruments.SystemLink.ServiceBase.ErrorHandling
{
    /// <summary>Single source for error code values throughout the Skyline family of APIs.</summary>
    public static class SkylineErrorCodes
    {
        /// <summary>Internal Skyline service error.</summary>
        public static readonly ErrorCode InternalServiceError =
            ErrorCode.Register("Skyline", "InternalServiceError", "Internal Skyline service error.", -251000);

        /// <summary>Request timed out.</summary>
        public static readonly ErrorCode RequestTimedOut =
            ErrorCode.Register("Skyline", "RequestTimedOut", "Request timed out.", HttpStatusCode.GatewayTimeout, -251001);

        /// <summary>I/O error.</summary>
        public static readonly ErrorCode IOError =
            ErrorCode.Register("Skyline", "IOError", "I/O error.", -251002);

        /// <summary>Out of memory.</summary>
        public static readonly ErrorCode OutOfMemory =
            ErrorCode.Register("Skyline", "OutOfMemory", "Out of memory.", HttpStatusCode.ServiceUnavailable, -251003);

        /// <summary>Skyline exception.</summary>
        public static readonly ErrorCode GenericError =
            ErrorCode.Register("Skyline", "Exception", "Skyline exception.", -251004);

        /// <summary>Failed to parse.</summary>
        public static readonly ErrorCode FailedToParse =
            ErrorCode.Register("Skyline", "FailedToParse", "Failed to parse.", -251005);

        /// <summary>Invalid semaphore initialization.</summary>
        public static readonly ErrorCode InvalidSemaphoreInitialization =
            ErrorCode.Register("Skyline", "InvalidSemaphoreInitialization", "Invalid semaphore initialization.", -251006);

        /// <summary>Insufficient resources.</summary>
        public static readonly ErrorCode InsufficientResources =
            ErrorCode.Register("Skyline", "InsufficientResources", "Insufficient resources.", HttpStatusCode.ServiceUnavailable, -251007);

        /// <summary>Not supported.</summary>
        public static readonly ErrorCode NotSupported =
            ErrorCode.Register("Skyline", "NotSupported", "Not supported.", HttpStatusCode.NotImplemented, -251008);

        /// <summary>Insufficient privileges.</summary>
        public static readonly ErrorCode InsufficientPrivileges =
            ErrorCode.Register("Skyline", "InsufficientPrivileges", "Insufficient privileges.", HttpStatusCode.Forbidden, -251009);

        /// <summary>Attempt to reinitialize with multiple configurations.</summary>
        public static readonly ErrorCode MultipleInitializations =
            ErrorCode.Register("Skyline", "MultipleInitializations", "Attempt to reinitialize with multiple configurations.", -251010);

        /// <summary>No Skyline configurations available.</summary>
        public static readonly ErrorCode NoSkylineConfigurations =
            ErrorCode.Register("Skyline", "NoSkylineConfigurations", "No Skyline configurations available.", -251011);

        /// <summary>Skyline configurations directory not found.</summary>
        public static readonly ErrorCode ConfigDirectoryNotFound =
            ErrorCode.Register("Skyline", "ConfigDirectoryNotFound", "Skyline configurations directory not found.", -251012);

        /// <summary>Duplicate configuration id.</summary>
        public static readonly ErrorCode DuplicateConfigurationId =
            ErrorCode.Register("Skyline", "DuplicateConfigurationId", "Duplicate configuration id.", -251013);

        /// <summary>End of stream.</summary>
        public static readonly ErrorCode EndOfStream =
            ErrorCode.Register("Skyline", "EndOfStream", "End of stream.", -251014);

        /// <summary>Queue empty.</summary>
        public static readonly ErrorCode QueueEmpty =
            ErrorCode.Register("Skyline", "QueueEmpty", "Queue empty.", -251015);

        /// <summary>Failed to initialize NI SSL</summary>
        public static readonly ErrorCode FailedToInitializeNiSsl =
            ErrorCode.Register("Skyline", "FailedToInitializeNISSL", "Failed to initialize NI SSL", -251016);

        /// <summary>AMQP error: Failed to open TCP connection.</summary>
        public static readonly ErrorCode AmqpErrorOpeningTcpConnection =
            ErrorCode.Register("Skyline", "AMQPErrorOpeningTCPConnection", "AMQP error: Failed to open TCP connection.", -251017);

        /// <summary>AMQP error: Failed to close TCP connection.</summary>
        public static readonly ErrorCode AmqpErrorClosingTcpConnection =
            ErrorCode.Register("Skyline", "AMQPErrorClosingTCPConnection", "AMQP error: Failed to close TCP connection.", -251018);

        /// <summary>AMQP error: Failed to end TCP connection.</summary>
        public static readonly ErrorCode AmqpErrorEndingTcpConnection =
            ErrorCode.Register("Skyline", "AMQPErrorEndingTCPConnection", "AMQP error: Failed to end TCP connection.", -251019);

        /// <summary>AMQP error: Failed to create TCP socket.</summary>
        public static readonly ErrorCode AmqpErrorCreatingTcpSocket =
            ErrorCode.Register("Skyline", "AMQPErrorCreatingTCPSocket", "AMQP error: Failed to create TCP socket.", -251020);

        /// <summary>AMQP error: Failed to create SSL socket.</summary>
        public static readonly ErrorCode AmqpErrorCreatingSslSocket =
            ErrorCode.Register("Skyline", "AMQPErrorCreatingSSLSocket", "AMQP error: Failed to create SSL socket.", -251021);

        /// <summary>AMQP error: Failed to open socket.</summary>
        public static readonly ErrorCode AmqpErrorOpeningSocket =
            ErrorCode.Register("Skyline", "AMQPErrorOpeningSocket", "AMQP error: Failed to open socket.", -251022);

        /// <summary>AMQP error: Failed to set CA certificate.</summary>
        public static readonly ErrorCode AmqpErrorSettingCACertificate =
            ErrorCode.Register("Skyline", "AMQPErrorSettingCACertificate", "AMQP error: Failed to set CA certificate.", -251023);

        /// <summary>AMQP error: Failed to log in.</summary>
        public static readonly ErrorCode AmqpErrorFailedToLogOn =
            ErrorCode.Register("Skyline", "AMQPErrorFailedToLogIn", "AMQP error: Failed to log in.", -251024);

        /// <summary>AMQP error: Failed to open channel.</summary>
        public static readonly ErrorCode AmqpErrorOpeningChannel =
            ErrorCode.Register("Skyline", "AMQPErrorOpeningChannel", "AMQP error: Failed to open channel.", -251025);

        /// <summary>AMQP error: Failed to declare queue.</summary>
        public static readonly ErrorCode AmqpErrorDeclaringQueue =
            ErrorCode.Register("Skyline", "AMQPErrorDeclaringQueue", "AMQP error: Failed to declare queue.", -251026);

        /// <summary>AMQP error: Failed to obtain queue name.</summary>
        public static readonly ErrorCode AmqpErrorObtainingQueueName =
            ErrorCode.Register("Skyline", "AMQPErrorObtainingQueueName", "AMQP error: Failed to obtain queue name.", -251027);

        /// <summary>AMQP error: Failed to bind queue.</summary>
        public static readonly ErrorCode AmqpErrorBindingQueue =
            ErrorCode.Register("Skyline", "AMQPErrorBindingQueue", "AMQP error: Failed to bind queue.", -251028);

        /// <summary>AMQP error: Failed to unbind queue.</summary>
        public static readonly ErrorCode AmqpErrorUnbindingQueue =
            ErrorCode.Register("Skyline", "AMQPErrorUnbindingQueue", "AMQP error: Failed to unbind queue.", -251029);

        /// <summary>AMQP error: Failed to declare exchange.</summary>
        public static readonly ErrorCode AmqpErrorDeclaringExchange =
            ErrorCode.Register("Skyline", "AMQPErrorDeclaringExchange", "AMQP error: Failed to declare exchange.", -251030);

        /// <summary>AMQP error: Failed to perform basic consume.</summary>
        public static readonly ErrorCode AmqpErrorPerformingBasicConsume =
            ErrorCode.Register("Skyline", "AMQPErrorPerformingBasicConsume", "AMQP error: Failed to perform basic consume.", -251031);

        /// <summary>AMQP error: Failed to publish message.</summary>
        public static readonly ErrorCode AmqpErrorPublishingMessage =
            ErrorCode.Register("Skyline", "AMQPErrorPublishingMessage", "AMQP error: Failed to publish message.", -251032);

        /// <summary>AMQP error: Failed to dequeue message.</summary>
        public static readonly ErrorCode AmqpErrorDequeuingMessage =
            ErrorCode.Register("Skyline", "AMQPErrorDequeueingMessage", "AMQP error: Failed to dequeue message.", -251033);

        /// <summary>AMQP error: Certificate expired.</summary>
        public static readonly ErrorCode AmqpErrorCertificateExpired =
            ErrorCode.Register("Skyline", "AMQPErrorCertificateExpired", "AMQP error: Certificate expired.", -251034);

        /// <summary>AMQP error: Peer verify failed.</summary>
        public static readonly ErrorCode AmqpErrorPeerVerifyFailed =
            ErrorCode.Register("Skyline", "AMQPErrorPeerVerifyFailed", "AMQP error: Peer verify failed.", -251035);

        /// <summary>Failed to load certificate.</summary>
        public static readonly ErrorCode FailedToLoadCertificate =
            ErrorCode.Register("Skyline", "FailedToLoadCertificate", "Failed to load certificate.", -251036);

        /// <summary>An unexpected exception occurred: {0}</summary>
        public static readonly ErrorCode UnexpectedException =
            ErrorCode.Register("Skyline", "UnexpectedException", "An unexpected exception occurred: {0}", -251037);

        /// <summary>Not found.</summary>
        public static readonly ErrorCode NotFound =
            ErrorCode.Register("Skyline", "NotFound", "Not found.", HttpStatusCode.NotFound, -251038);

        /// <summary>Unable to load a client library. Ensure the NI SystemLink Client is installed.</summary>
        public static readonly ErrorCode UnableToLoadClientLibrary =
            ErrorCode.Register("Skyline", "UnableToLoadClientLibrary", "Unable to load a client library. Ensure the NI SystemLink Client is installed.", -251039);
            
        /// <summary>AMQP error: Failed to set quality of service.</summary>
        public static readonly ErrorCode AmqpErrorSettingQoS =
            ErrorCode.Register("Skyline", "AMQPErrorSettingQoS", "AMQP error: Failed to set quality of service.", -251040);

        /// <summary>One or more errors occurred. See the contained list for details of each error.</summary>
        public static readonly ErrorCode OneOrMoreErrorsOccurred =
            ErrorCode.Register("Skyline", "OneOrMoreErrorsOccurred", "One or more errors occurred. See the contained list for details of each error.", -251041);
            
        /// <summary>The requested operation was canceled.</summary>
        public static readonly ErrorCode OperationCanceled =
            ErrorCode.Register("Skyline", "OperationCanceled", "The requested operation was canceled.", -251044);

        /// <summary>Data downgrades are not supported. Please revert the service to a newer version.</summary>
        public static readonly ErrorCode DataDowngradeUnsupported =
            ErrorCode.Register("Skyline", "DataDowngradeUnsupported", "Data downgrades are not supported. Please revert the service to a newer version.", -251045);

        /// <summary>Workspace '{0}' does not exist.</summary>
        public static readonly ErrorCode UnknownWorkspace =
            ErrorCode.Register("Skyline", "UnknownWorkspace", "Workspace '{0}' does not exist.", HttpStatusCode.BadRequest, -251048);

        /// <summary>Not authorized to operate on resource {0}.</summary>
        public static readonly ErrorCode ResourceUnauthorized =
            ErrorCode.Register("Skyline", "ResourceUnauthorized", "Not authorized to operate on resource {0}.", HttpStatusCode.Unauthorized, -251049);

        /// <summary>Could not perform operation on resource {0}.</summary>
        public static readonly ErrorCode CouldNotPerformOperation =
            ErrorCode.Register("Skyline", "CouldNotPerformOperation", "Could not perform operation on resource {0}.", -251050);

        /// <summary>Cannot perform operation on resource in archived workspace '{0}'.</summary>
        public static readonly ErrorCode WorkspaceDisabled =
            ErrorCode.Register("Skyline", "WorkspaceDisabled", "Cannot perform operation on resource in archived workspace '{0}'.", HttpStatusCode.Forbidden, -251051);
    }
}
