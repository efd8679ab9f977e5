/*
 * Generic list subclass that adds no members of its own.
 */
using System.Collections.Generic;

class TestList<T> : List<T>
{

}
