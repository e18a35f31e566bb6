namespace Game61
{
} // Game61
