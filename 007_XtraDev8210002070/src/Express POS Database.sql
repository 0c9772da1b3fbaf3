/* TORVORIX POS setup, run on master right before CREATE DATABASE TORVORIXData, which fails when the database exists already: setup never replaces a database. */
