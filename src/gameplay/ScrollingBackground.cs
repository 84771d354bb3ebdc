namespace gameplay
{
}
