using System;
using Assets.Prefabs.SadCat;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Framework
{
    /// <summary>
    /// Tells the end user of a problem: shows the error ("SadCat") screen, whose technical details
    /// give the problem (the failed stage and its error) and the client's debug info.
    /// </summary>
    public class EndUserProblemNotifier : IProblemNotifier, ITroubleshootingInfo
    {
        private readonly ITroubleshootingInfo _clientInfo;

        public EndUserProblemNotifier(ITroubleshootingInfo clientInfo)
        {
            _clientInfo = clientInfo;
        }

        public string Info { get; private set; }

        public void Notify(string stage, Exception error)
        {
            Info = stage + " failed: " + error.Message;
            var screen = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SadCat", typeof(GameObject)));
            foreach (var link in screen.GetComponentsInChildren<TroubleshootLink>())
            {
                link.ClientInfo = _clientInfo;
                link.ProblemCause = this;
            }
        }
    }
}
