internal interface IEcCurveInfo
{
}
