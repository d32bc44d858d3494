namespace Rlm {
   internal interface ICurveParameters {
   }
}
