/*
 * Wraps SDK results and locally built outcomes in one result shape: a code, a description, a
 * success flag and a message. PlatformResultBase declares these as virtual properties with
 * protected setters. PlatformObnenixResult overrides only the getters so that each one reads
 * through to a stored KGResult. PlatformResult sets the inherited values directly through static
 * factory methods.
 */
namespace EveryPang.ObnenixPlatform
{
    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.GameCenter;
    using Midavex.SDK;
    using Midavex.Base;
    using KGResultCode = Midavex.SDK.KGResultCode;

    public class PlatformResultBase
    {
        public PlatformResultBase()
        {
        }

        public virtual int code
        {
            get;
            protected set;
        }

        public virtual string description
        {
            get;
            protected set;
        }

        public virtual bool isSuccess
        {
            get;
            protected set;
        }

        public virtual string message
        {
            get;
            protected set;
        }
    }


    public class PlatformObnenixResult : PlatformResultBase
    {
        /// <summary>
        /// The result is stored before the four log calls because each logged property reads from
        /// obnenixResult.
        /// </summary>
        public PlatformObnenixResult(KGResult result)
        {
            obnenixResult = result;
            Debug.Log("Code : " + code);
            Debug.Log("description : " + description);
            Debug.Log("message : " + message);
            Debug.Log("isSuccess : " + isSuccess);
        }

        /// <summary>
        /// This is the only data behind the overridden getters, so the reported values follow
        /// whatever this object holds when they are read.
        /// </summary>
        protected KGResult obnenixResult { get; set; }

        /// <summary>
        /// Only the getter is overridden, so reading code always goes to the wrapped result and
        /// never to the base property's stored value.
        /// </summary>
        public override int code
        {
            get
            {
                return obnenixResult.code;
            }
        }

        public override string description
        {
            get
            {
                return obnenixResult.description;
            }
        }

        public override bool isSuccess
        {
            get
            {
                return obnenixResult.isSuccess;
            }
        }

        public override string message
        {
            get
            {
                return obnenixResult.message;
            }
        }
    }

    public class PlatformResult : PlatformResultBase
    {
        public PlatformResult()
        {
        }
        /// <summary>
        /// Builds a successful result with the SDK success code and the message "already", so a
        /// caller that checks isSuccess continues as it would on success.
        /// </summary>
        public static PlatformResult AlreadyResult()
        {
            return new PlatformResult()
            {
                message = "already",
                isSuccess = true,
                code = KGResultCode.Success
            };
        }

        /// <summary>
        /// Delegates to the two-argument overload with the SDK failure code, so callers need only
        /// supply the message.
        /// </summary>
        public static PlatformResult FailResult(string message)
        {
            return FailResult(KGResultCode.Failure, message);
        }

        /// <summary>
        /// The object initializer can set these values because the base setters are protected and
        /// this is a derived class.
        /// </summary>
        public static PlatformResult FailResult(int code, string message)
        {
            return new PlatformResult()
            {
                message = message,
                isSuccess = false,
                code = code
            };
        }
    }

}
