namespace Ghost
{
} // namespace Ghost
