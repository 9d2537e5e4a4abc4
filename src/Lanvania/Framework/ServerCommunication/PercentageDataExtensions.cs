/*
 * Copies the attempt number, question number and response of an ActivityQuestionInfo into a new
 * ResponseData, which is used when building completed-activity scoring data.
 */
using Lanvania.Business.Model;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public static class PercentageDataExtensions
    {
        public static ResponseData ToResponseData(this ActivityQuestionInfo activityQuestionInfo)
        {
            return new ResponseData
            {
                AttemptNumber = activityQuestionInfo.AttemptNumber,
                QuestionNumber = activityQuestionInfo.QuestionNumber,
                Response = activityQuestionInfo.Response
            };
        }
    }
}
